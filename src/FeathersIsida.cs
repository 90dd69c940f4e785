/*
 * Holds a feather effect's particle system, whose lifetime BoosterOrangeIsida sets.
 */
using UnityEngine;

public class FeathersIsida : MonoBehaviour
{
    public ParticleSystem particle;
}
