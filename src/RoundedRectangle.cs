/*
 * Declares an initialization behaviour component with no members of its own.
 */
using UnityEngine;
using TordeRel;

public class RoundedRectangle : InitializationBehaviour
{
}
