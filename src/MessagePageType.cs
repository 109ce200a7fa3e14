/*
 * Numbers the kinds of message page, starting from zero for OK.
 */
using UnityEngine;

[System.Serializable]
public enum MessagePageType
{
	MPT_OK 			= 0,		
	MPT_BUY 		= 1,
	MPT_UPDATE 		= 2,
	MPT_LANDSCAPE 	= 3

}
