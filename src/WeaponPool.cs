/*
 * Subclasses EffectPool without adding members, so its inherited static calls use the Effect pool.
 */
using UnityEngine;

public class WeaponPool : EffectPool
{
}
