/// <summary>
/// The modal ("OBWait") shown while waiting in the queue to watch a room.
/// </summary>
public class OBWait : BaseModal
{
	public UILabel room;
	public UILabel waiting;
	public UILabel position;
	public UILabel prior;

	public static void Queue(int roomid, int waitnum, int position, int priornum)
	{
		OBWait modal = (OBWait)ModalMgr.Load("OBWait");
		modal.room.text = roomid.ToString();
		modal.waiting.text = waitnum.ToString();
		modal.position.text = position.ToString();
		modal.prior.text = priornum.ToString();
	}
}
