/*
 * Holds a message id with a copied array of detail strings.
 */
namespace client
{
	public struct MessageNotice
	{
		/// <summary>
		/// Copies paras one element at a time, so later changes to the caller's array don't reach
		/// detail. Passing no arguments gives an empty array, not null.
		/// </summary>
		public MessageNotice(int id, params string[] paras)
		{
			this.msgid = id;
			this.detail = null;
			if (paras.Length > 0)
			{
				this.detail = new string[paras.Length];
				for (int i = 0; i < paras.Length; i++)
				{
					this.detail[i] = paras[i];
				}
				return;
			}
			this.detail = new string[0];
		}

		public int msgid;

		public string[] detail;
	}
}
