// Stand-in for the game server: the lobby's requests of a logged-in role.
using System.Linq;
using com.syvanex.mail;
using com.syvanex.shop;
using com.syvanex.user;
using gnet;

namespace GameServer
{
	public partial class GameService
	{
		bool HandleRole(Session s, Protocol p)
		{
			var r = s.role;
			switch (p) {
			case CsGetMailList m:
				s.Send(new ScGetMailList { maillist = state.mails.Where(x => x.to == r.id).Select(x => new MailSummuryInfo { mailid = x.id, mailtype = x.attachments.Count > 0 ? 2 : 1, title = x.title, sender = x.from, attachnum = x.attachments.Count }).ToList() });
				return true;
			case CsGetMailDetail m: {
				var mail = state.mails.Find(x => x.id == m.mailid && x.to == r.id);
				if (mail == null)
					return false;
				mail.read = true;
				s.Send(new ScGetMailDetail { mailid = mail.id, content = mail.content, attachlist = mail.attachments.Select(a => new MailAttachInfo { attachtype = a.type, attachid = a.id, num = a.num }).ToList() });
				return true;
			}
			case CsGetMailAttach m: {
				// the attachments go to the role and the mail is gone; -1 when there is nothing to take
				var mail = state.mails.Find(x => x.id == m.mailid && x.to == r.id);
				if (mail == null || mail.attachments.Count == 0) {
					s.Send(new ScGetMailAttach { result = -1 });
					return true;
				}
				foreach (var a in mail.attachments)
					Give(r, a.type, a.id, a.num);
				state.mails.Remove(mail);
				s.Send(new ScGetMailAttach { result = mail.id });
				SendRole(s);
				return true;
			}
			case CsChangeName m: {
				int result = CheckName(m.name);
				if (result == CREATE_OK)
					r.name = m.name;
				s.Send(new ScChangeName { result = result, rolename = r.name });
				return true;
			}
			case CsGetOnlineReward m: {
				// the next online reward, due after its time online since the login
				var reward = state.onlineRewards.Find(x => x.id == s.nextReward);
				if (reward == null || (System.DateTime.UtcNow - s.loginTime).TotalSeconds < reward.seconds) {
					s.Send(new ScGetOnlineReward { result = 1 });
				} else {
					r.money += reward.gold;
					r.diamond += reward.bloodgem;
					r.exp += reward.exp;
					s.Send(new ScGetOnlineReward { result = 0, gold = reward.gold, bloodgem = reward.bloodgem, exp = reward.exp });
					s.nextReward++;
					s.loginTime = System.DateTime.UtcNow;
					SendAccount(s);
				}
				SendOnlineReward(s);
				return true;
			}
			case CsAddCashReq m:
				// billing: the order is opened; no payment ever arrives for it
				s.Send(new ScAddCashOrderInfo { orderid = state.nextOrder++, cashitemid = m.cashitemid });
				return true;
			}
			return false;
		}

		void SendOnlineReward(Session s)
		{
			var reward = state.onlineRewards.Find(x => x.id == s.nextReward);
			if (reward != null)
				s.Send(new ScOnlineRewardInfo { rewardid = reward.id, remaintime = System.Math.Max(0, reward.seconds - (int)(System.DateTime.UtcNow - s.loginTime).TotalSeconds) });
		}

		static void Give(Role r, int type, int id, int num)
		{
			switch (type) {
			case 1:
				var item = r.items.Find(i => i.id == id);
				if (item == null)
					r.items.Add(new Item { id = id, count = num, duration = RoomService.Tables.Durability(id) });
				else
					item.count += num;
				break;
			case 2: r.money += num; break;
			case 3: r.exp += num; break;
			case 4: r.gold += num; break;
			case 6: r.diamond += num; break;
			}
		}
	}
}
