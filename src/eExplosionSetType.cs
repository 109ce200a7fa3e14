using System;

/// <summary>
/// Indexes ExplosionSetList's five slots: 0 stays empty, then plane, tank, factory and freezer,
/// named after the fields that fill them.
/// </summary>
[Serializable]
public enum eExplosionSetType
{
	EXPLOSION_SET_NONE,
	EXPLOSION_SET_PLANE,
	EXPLOSION_SET_TANK,
	EXPLOSION_SET_FACTORY,
	EXPLOSION_SET_FREEZER
}
