/*
 * Holds the user's permission level as a singleton. Setting the level to tourist shows a toast,
 * and GetState compares the numeric value of the level with the threshold it is given.
 */
using UnityEngine;

public class UserStateS : MonoBehaviour {

	public static UserStateS instance;

	public UserState userState
	{
		get { return _userState;}
		set
		{
			_userState = value;
			switch (_userState) {
			case UserState.UserStatusTourist:
                   ToastManager.GetInstance().CreatToast("当前为游客模式");
								break;
			case UserState.UserStatusVip:
			case UserState.UserStatusTmpFree:
			case UserState.UserStatusNormal:
                   break;
			default:
                   break;
			}

		}
	}
     
    private UserState _userState;  
	// Use this for initialization
	void Awake () 
	{
		if (instance==null) {
			instance = this;
		}
		// Assigning through the property runs the setter. Every instance starts as Vip, while
		// instance keeps only the first one.
		userState = UserState.UserStatusVip;//初始状态	
	}
	
    /// <summary>
    /// 检查是否权限不足
    /// </summary>
    /// <param name="num"></param>
    /// <returns>返回true可以点击,false不可点击</returns>
	public bool GetState(int num)
	{
		switch (userState) {
		case UserState.UserStatusTourist:
                   ToastManager.GetInstance().CreatToast("当前为游客模式");
                   break;
			case UserState.UserStatusVip:
			case UserState.UserStatusTmpFree:
			case UserState.UserStatusNormal:
                   break;     
		}
		// The comparison is strict: with TmpFree passed as 2, only Vip (3) passes, while Normal
		// (1) and TmpFree itself fail.
		if ((int)userState > num)
		{
            return true;
		}
		else
		{
	        return false;
		}
	}

	public enum UserState
    {
		/// <summary>
		/// These numeric values, not the declaration order, set the ranking GetState uses.
		/// </summary>
		UserStatusTourist=0,
		UserStatusTmpFree = 2,
		UserStatusNormal = 1,
		UserStatusVip = 3
	}

}
