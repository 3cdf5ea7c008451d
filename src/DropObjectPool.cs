/*
 * Subclasses Pool without adding members, so it only inherits Pool's static helpers.
 */
using UnityEngine;

public class DropObjectPool : Pool
{
}
