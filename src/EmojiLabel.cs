using System;
using UnityEngine;

/// <summary>
/// A label for texts that may hold emoji (player names, messages from the server): EmojiText keeps
/// the text as given and shows it on the label.
/// </summary>
[Serializable]
public class EmojiLabel : UILabel
{
	[SerializeField]
	private string m_emoji_text = string.Empty;

	public string EmojiText
	{
		get
		{
			return m_emoji_text;
		}
		set
		{
			m_emoji_text = value ?? string.Empty;
			text = m_emoji_text;
		}
	}
}
