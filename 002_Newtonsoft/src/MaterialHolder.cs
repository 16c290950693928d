/*
 * Declares a class with no fields and a parameterless constructor that does nothing.
 */
using UnityEngine;

public class MaterialHolder
{
	public MaterialHolder ()
	{
	}
}
