// Stand-in for the game server: the lobby's requests of a logged-in role.
using System;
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
				s.Send(new ScGetMailList { maillist = state.mails.Where(x => x.to == r.id).Select(x => new MailSummuryInfo { mailid = x.id, mailtype = x.attachments.Count > 0 ? 2 : 1, title = x.title, sender = x.from, endtime = x.endtime, attachnum = x.attachments.Count }).ToList() });
				return true;
			case CsGetMailDetail m: {
				var mail = state.mails.Find(x => x.id == m.mailid && x.to == r.id);
				if (mail == null)
					return false;
				mail.read = true;
				s.Send(new ScGetMailDetail { mailid = mail.id, content = mail.content, attachlist = mail.attachments.Select(a => new MailAttachInfo { attachtype = a.type == 7 ? 1 : a.type, attachid = a.id, num = a.num }).ToList() });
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
				Console.WriteLine("GameServer: " + s.role.name + " opens order " + state.nextOrder + " for cash item " + m.cashitemid + " (unpaid)");
				state.orders.Add(new Order { id = state.nextOrder, roleid = r.id, cashitemid = m.cashitemid });
				s.Send(new ScAddCashOrderInfo { orderid = state.nextOrder++, cashitemid = m.cashitemid });
				return true;
			}
			return false;
		}

		/// <summary>
		/// The payment of an open order, which billing never sends: only a test calls it. The role gets the
		/// offer's gems; the sum recharged and the VIP level it reaches grow, and an online role is told.
		/// </summary>
		public void PayOrder(long orderid)
		{
			lock (state) {
				var order = state.orders.Find(x => x.id == orderid && !x.paid);
				var cash = order == null ? null : state.shop.cashs.Find(x => x.itemid == order.cashitemid);
				if (cash == null)
					return;
				order.paid = true;
				var r = state.FindRole(order.roleid);
				r.gold += cash.gold + cash.giftgold;
				r.cashGems += cash.gold;
				r.recharged += cash.needrmb;
				while (r.vip + 1 < state.shop.vipRecharge.Count && r.recharged >= state.shop.vipRecharge[r.vip + 1])
					r.vip++;
				var s = SessionOf(r.id);
				if (s == null)
					return;
				s.Send(new ScAddCashRes { cashitemid = cash.itemid, orderid = orderid.ToString(), result = cash.needrmb });
				SendAccount(s);
				SendRecharged(s);
			}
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
			case 7: Extend(r.actors, id, num); break;
			}
		}

		// a mail into a role's box; an online role is told that his mailbox changed (the lobby's banner)
		void Deliver(Mail mail)
		{
			mail.id = state.mails.Count == 0 ? 1 : state.mails.Max(x => x.id) + 1;
			state.mails.Add(mail);
			var session = SessionOf(mail.to);
			if (session != null)
				session.Send(new ScSyncMailBoxStatus());
		}
	}
}
