using System;

/// <summary>
/// The message that runs a Trigger's events. The names are the messages without "TM_".
/// </summary>
[Serializable]
public enum TriggerMessage
{
	TM_OnTriggerEnterMy,
	TM_OnDestroyMy,
	TM_OnPathDestroy,
	TM_OnSpawn,
	TM_OnEnable,
	TM_OnRunTrigger,
	TM_OnSpawnedDestroyed
}
