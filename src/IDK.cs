/*
 * Static wrappers that pass game events to a Java class through Unity's AndroidJavaClass. Each
 * method calls the static Java method of the same name with its arguments, except checkHacks,
 * which calls "checkCheater".
 */
using UnityEngine;
using com.syvanex.fight;

public class IDK : MonoBehaviour {

    private const string JAVA_CLASS = "com.welrador.IDKInterface";
    private static AndroidJavaClass agent;
    /// <summary>
    /// The Java class handle is created on the first call and kept in agent for all later calls.
    /// </summary>
    private static AndroidJavaClass Agent
    {
        get
        {
            if (agent == null) { agent = new AndroidJavaClass(JAVA_CLASS); }
            return agent;
        }
    }

    public static void onRegister(int roleId, string roleName,int serverId){
		Agent.CallStatic("onRegister",roleId, roleName, serverId);
	}

    public static void onLogin(int roleId, int level, int serverId) {
        Agent.CallStatic("onLogin",roleId, level, serverId);
    }

    public static void onLevelup(int roleId, int level) {
        Agent.CallStatic("onLevelup", roleId,level);
    }

    public static void onCharge(int roleId, int level, int cost) {
        Agent.CallStatic("onCharge", roleId, level, cost);
	}

    public static void onGetItem(int roleId,int itemId,string itemName) {
        Agent.CallStatic("onGetItem", roleId,itemId,itemName);
	}

    public static void checkHacks()
    {
        Agent.CallStatic("checkCheater");
    }

 }
