using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class H3ScratchTests
{
    readonly ITestOutputHelper o;
    public H3ScratchTests(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Probe()
    {
        World.Start();
        o.WriteLine("db " + PublicData.instance.dbPath + " " + File.Exists(PublicData.instance.dbPath) + " noun " + PublicData.instance.ydjpNoun?.nounNo);
        var keys = new GameObject("TestADDprefab").AddComponent<TestADDprefab>();
        Engine.Step();
        World.Run("key M");
        o.WriteLine("after M: " + PublicData.instance.ydjpNoun?.nounNo + " " + File.Exists(PublicData.instance.dbPath));
        World.Run("key Y");
        o.WriteLine("after Y: " + PublicData.instance.ydjpNoun?.nounNo);
    }
}
