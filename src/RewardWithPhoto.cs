using UnityEngine;

/// <summary>
/// A challenge reward shown with the photo of the player who sent the challenge.
/// </summary>
public class RewardWithPhoto
{
	public Reward reward;
	public Texture player_photo;
}
