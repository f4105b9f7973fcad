/*
 * Cell for one mail attachment. Item attachments load their icon from game data, other types show
 * a currency or resource sprite with a count such as x5, and Clear returns the cell to its empty
 * look.
 */
using System.Collections;
using com.syvanex.data;
using com.syvanex.mail;
using UnityEngine;

public class MailAttachmentCarouselItemCell : MonoBehaviour
{
    public UISprite bg;
    public UISprite money;
    public UITexture item;
    public UILabel value;

    public void Render(MailAttachInfo data)
    {
        bg.spriteName = "BG_Attachment2";
        switch(data.attachtype)
        {
            // Type 1 is an item: the money sprite is hidden and the icon loads in RenderTask,
            // which leaves the count text empty.
            case 1:
                money.gameObject.SetActive(false);
                StartCoroutine(RenderTask(data.attachid));
                return;
            case 2:
                money.spriteName = "Icon_gold";
                break;
            case 3:
                money.spriteName = "Icon_exp";
                break;
            case 4:
                money.spriteName = "Icon_whitegem";
                break;            
            case 5:
                money.spriteName = "Icon_ResearchPoints";
                break;
            case 6:
                money.spriteName = "Icon_Bluegem";
                break;
            // For an unknown type, the cell keeps whatever money sprite it showed before.
            default:
                break;
		}
        value.text = string.Format("x{0}", data.num);
        item.mainTexture = null;
        money.gameObject.SetActive(true);
	}


    private IEnumerator RenderTask(int itemid)
    {
        value.text = string.Empty;
        
        Item itemdata = GameData.instance.getItem(itemid);
        // If the item id is unknown, the texture is left as it was.
        if (itemdata == null)
        {
            yield break;
        }
        AssetLoader loader = ModalMgr.currentDialog.loader;

        string path = GameData.instance.GetIconPath(itemdata);
        yield return loader.Load(path, true);

        Texture2D texture = AssetLoader.getResource<Texture2D>(path);
        item.mainTexture = texture;
    }

    public void Clear()
    {
        value.text = string.Empty;
        money.gameObject.SetActive(false);
        // Empty cells use a different background from filled ones.
        bg.spriteName = "BG_Attachment";
        item.mainTexture = null;
    }

    public void OnDisable()
    {
        Clear();
        item.mainTexture = null;
    }
}
