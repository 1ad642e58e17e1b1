using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void Scratch()
    {
        World.Start(MainConfig.WebInterface);
        World.Run("tap SanJiaoJi_R_01");
        System.Console.WriteLine("ITEMS " + MenuItemManager.Instance.model_name);
    }
}
