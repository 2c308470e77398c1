using UnityEngine;
using System;
/// <summary>
/// get all properties that have the expose property attribute
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ExposePropertyAttribute : Attribute
{
    /// <summary>
    /// Marker attribute with no data, allowed on properties only.
    /// </summary>
    public ExposePropertyAttribute()
    {
    }
}

public class ExposableMonobehaviour : MonoBehaviour
{
}
