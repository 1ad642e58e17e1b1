/*
 * Parses an incoming JSON message into id, seq, name and a raw data token. getData converts that
 * token to the requested type, or gives the type's default when data is absent.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// A message received by UnityMessageManager.onRNMessage: {"id", "seq", "name", "data"}.
/// </summary>
[Serializable]
public class MessageHandler
{
    public int id;
    public string seq;
    public string name;
    public JToken data;

    public static MessageHandler Deserialize(string message)
    {
        return JsonConvert.DeserializeObject<MessageHandler>(message);
    }

    public T getData<T>()
    {
        if (data == null)
        {
            return default(T);
        }
        return data.ToObject<T>();
    }
}
