/*
 * Lets the player pick one police character and one terrorist character by clicking portrait
 * textures. Awake wires the clicks and defaults to the first entry of each array. RenderTask loads
 * the full-body texture for each pair, assigns them, and only then sets rendered, so clicks made
 * earlier are ignored. After that it plays the breathing animation and tweens both groups into
 * place. The picks are public fields that CharacterCreater reads when it sends the create request.
 */
using UnityEngine;
using System.Collections;

public class ChooseRole : Window
{
    private const string DORSALIO1 = "$dorsalio";
    private const string DORSALIO2 = "$cmgeio";

    public int[] policeCharacter;
    public int[] terristCharacter;

    [HideInInspector]
    public int selectedPolice;
    [HideInInspector]
    public int selectedTerrist;

    public GameObject policeTrans;
    public GameObject terristTrans;

    public UITexture[] policeTextures;
    public UITexture[] terristTextures;

    private bool rendered = false;

    public ParticleSystemController namesure;

    public CharacterCreater commonCreater;
    public CharacterDORSALIOCreater dorsalioCreater;

    private void onPoliceSelected(GameObject sender)
    {
        if (!rendered)
            return;
        // Finds the clicked portrait by index and stores the character id from the same slot of
        // policeCharacter.
        for (int i = 0; i < policeCharacter.Length; ++i)
        {
            if (policeTextures[i].gameObject == sender)
            {
                selectedPolice = policeCharacter[i];
                break;
            }
        }
    }

    private void onTerristSelected(GameObject sender)
    {
        if (!rendered)
            return;
        for (int i = 0; i < terristCharacter.Length; ++i)
        {
            if (terristTextures[i].gameObject == sender)
            {
                selectedTerrist = terristCharacter[i];
                break;
            }
        }
    }

    public override void Awake()
    {
        base.Awake();
        // Indexes all four arrays by policeCharacter.Length, so the terrorist arrays and both
        // texture arrays must be at least that long.
        for (int i = 0; i < policeCharacter.Length; ++i)
        {
            UIEventListener.Get(policeTextures[i].gameObject).onClick += onPoliceSelected;
            UIEventListener.Get(terristTextures[i].gameObject).onClick += onTerristSelected;
        }

        selectedPolice = policeCharacter[0];
        selectedTerrist = terristCharacter[0];
        GsServer.Instance.ConnectionLost += this.onConnectionLost;
    }

    public void Start()
    {
        StartCoroutine(Render());
    }

    public void OnEnable()
    {
        // Each time the window is enabled, the common creator is shown and the invite-code variant
        // is hidden.
        commonCreater.gameObject.SetActive(true);
        dorsalioCreater.gameObject.SetActive(false);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        GsServer.Instance.ConnectionLost -= this.onConnectionLost;
    }

    void onConnectionLost(bool serverClose, ConnectionServer.State state)
    {
        // Removes the dimmer that a pending create request may have left up before login restarts.
        UIDimmer.instance.Hide();
        ThirdPartyDelegate.Instance.DoLogin();
    }

    protected override IEnumerator RenderTask()
    {
        // Waits one frame before loading.
        yield return 0;
        {
            // The first pass only waits for every texture to load. The second pass reads them from
            // the loader's cache, so no portrait is assigned before all are ready.
            for (int i = 0; i < policeCharacter.Length; ++i)
            {
                string path = CsRoleMgr.instance.GetFullBodyPath(policeCharacter[i]);
                yield return loader.Load(path, true);
                path = CsRoleMgr.instance.GetFullBodyPath(terristCharacter[i]);
                yield return loader.Load(path, true);
            }
        }
        {
            for (int i = 0; i < policeCharacter.Length; ++i)
            {
                string path = CsRoleMgr.instance.GetFullBodyPath(policeCharacter[i]);
                policeTextures[i].mainTexture = AssetLoader.getResource<Texture2D>(path);

                path = CsRoleMgr.instance.GetFullBodyPath(terristCharacter[i]);
                terristTextures[i].mainTexture = AssetLoader.getResource<Texture2D>(path);
            }
        }
        rendered = true;

        if (animation != null)
        {
            animation.Play("Breath");
        }
        // Both groups tween over half a second, using offsets of 70 in opposite directions.
        TweenPosition.Begin(policeTrans, 0.5f, new Vector3(70, 0, 0), Vector3.zero);
        TweenPosition.Begin(terristTrans, 0.5f, new Vector3(-70, 0, 0), Vector3.zero);
    }         
}
