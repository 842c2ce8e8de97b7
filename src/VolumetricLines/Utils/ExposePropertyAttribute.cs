/*
 * Marker attribute for properties; it holds no data, only its presence counts.
 */
using System;
using UnityEngine;

namespace VolumetricLines.Utils
{
	[AttributeUsage(AttributeTargets.Property)]
    public class ExposePropertyAttribute : Attribute
    {
        
    }
}
