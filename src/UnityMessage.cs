using System;
using Newtonsoft.Json.Linq;

/// <summary>
/// A message from Unity to the React Native side; callBack gets the data of the answer.
/// </summary>
public class UnityMessage
{
    public string name;
    public JObject data;
    public Action<object> callBack;
}
