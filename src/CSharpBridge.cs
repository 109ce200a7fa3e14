/*
 * Message handlers that count a sent challenge or a friend invitation in the global stats and save
 * them right away.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class CSharpBridge : MonoBehaviour
{
	public virtual void OnSendChallenge()
	{
		Stats.AddStats(eEnemyType.CHALLENGE_SEND);
		Stats.SaveGlobalStats();
	}

	public virtual void OnSendFacebookFriendInvitation()
	{
		Stats.AddStats(eEnemyType.FACEBOOK_FRIEND_INVITED);
		Stats.SaveGlobalStats();
	}

	public virtual void Main()
	{}	
}
