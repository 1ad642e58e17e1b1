/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using ZalmelioCommon;


public class MenuItemUIManager : MonoBehaviour
{
}
