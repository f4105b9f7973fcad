/*
 * List component specialised for VIP gifts, rendered by VipGiftModal.
 */
using com.syvanex.data;
using UnityEngine;

public class VipGiftList : ListComponent<VIPGift>
{
}
