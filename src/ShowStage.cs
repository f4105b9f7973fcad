/*
 * Full-screen window that lists the actors available to the Free camp and shows the chosen one on
 * a stage turned in 5 degree steps by two buttons. RenderTask builds the list. Selecting an entry
 * clears the stage and starts LoadRole, which drops its result if another actor was picked
 * meanwhile. StageRoleListItem fills each row with the role's name and icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.data;

public class ShowStage : Window 
{
    public GameObject turnLeft;
    public GameObject turnRight;
    public Transform stageTrans;

    public StageRoleList roleList;

    private GameObject roleObj;
    private bool loading;

    /// <summary>
    /// -1 means no actor is shown, so the first selection always loads.
    /// </summary>
    private int roleActorid = -1;
    private Vector3 stageAngles = Vector3.zero;

    public override void Awake()
    {
        base.Awake();
        fullScreen = true;
        UIEventListener.Get(turnLeft).onClick += OnTurnLeft;
        UIEventListener.Get(turnRight).onClick += OnTurnRight;

        roleList.onItemSelected += OnRoleSelcted;
    }

    protected override IEnumerator RenderTask()
    {
        yield return StartCoroutine(LoadRoleList());
    }

    public override void OnDisable()
    {
        base.OnDisable();
        roleActorid = -1;
        Clear();
    }

    private void Clear()
    {
        stageTrans.localEulerAngles = stageAngles = Vector3.zero;
        if (roleObj != null)
        {
            Destroy(roleObj);
            roleObj = null;
        }
    }

    private void OnTurnLeft(GameObject go)
    {
        if (loading)
            return;
        // Each click adds 5 degrees of yaw, so after 3 clicks the stage is at 15.
        stageAngles.y += 5;
        stageTrans.localEulerAngles = stageAngles;
    }

    private void OnTurnRight(GameObject go)
    {
        if (loading)
            return;
        stageAngles.y -= 5;
        stageTrans.localEulerAngles = stageAngles;
    }

    private void OnRoleSelcted(BaseListItem<IntWraper> item)
    {
        // Selecting the actor already shown does nothing.
        if (roleActorid == item.data)
            return;

        Clear();
        roleActorid = item.data;
        var role = CsRoleMgr.instance.GetRoleById(roleActorid);
        StartCoroutine(LoadRole(role));
    }

    private IEnumerator LoadRole(Role role)
    {
        loading = true;
        // The prefab path is built from the role's tp.
        string path = string.Format("model/tps/{0}", role.tp);
        yield return StartCoroutine(loader.LoadRole(false, role));
        // Drops the result if a different actor was selected during the load.
        if (roleActorid != role.id)
            yield break;
        GameObject prototype = AssetLoader.getResource<GameObject>(path);
        if (prototype != null)
        {
            roleObj = (GameObject)Instantiate(prototype);
            // Moves the model to layer 10.
            Util.ChangeLayer(roleObj, 10);
            roleObj.name = role.tp;

            Transform subjoinTrans = roleObj.transform;
            subjoinTrans.parent = stageTrans;
            subjoinTrans.localPosition = Vector3.zero;
            subjoinTrans.localScale = Vector3.one;
            subjoinTrans.localRotation = Quaternion.identity;
        }
        loading = false;
    }

    private IEnumerator LoadRoleList()
    {
        // Waits one frame before building the list.
        yield return 0;

        var actors = EquipManager.getAvailActor((int)Camp.Free);
        var actorids = new List<IntWraper>();
        foreach (var actor in actors)
        {
            actorids.Add(actor);
        }
        roleList.SetDataSouce(actorids);
        StartCoroutine(roleList.RenderTask());
    }
}


public class StageRoleList : ListComponent<IntWraper>
{
}

public class StageRoleListItem : BaseListItem<IntWraper>
{
    public UITexture rhead;
    public UILabel rname;

    protected override IEnumerator RenderTask()
    {
        // Rows for unknown role ids stay empty.
        var role = CsRoleMgr.instance.GetRoleById(data);
        if (role != null)
        {
            rname.text = role.name;
            string path = CsRoleMgr.instance.GetIconPath(role);
            var loader = WindowMgr.current.loader;
            // Waits for the icon to load before assigning it.
            yield return loader.Load(path);
            rhead.mainTexture = AssetLoader.getResource<Texture2D>(path);
        }
    }
}
