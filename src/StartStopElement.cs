using UnityEngine;

/// <summary>
/// 起止点下方菜单列表中的一项（BoneMark、BoneJieGou 的 sspEleList 元素，挂在列表项预制体上）
/// </summary>
public class StartStopElement : MonoBehaviour
{
}
