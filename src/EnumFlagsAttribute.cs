/*
 * Empty PropertyAttribute subclass that carries no data and acts only as a field marker.
 */
using UnityEngine;

public class EnumFlagsAttribute : PropertyAttribute
{

}
