/*
 * Declares an effect class with no fields or parsing of its own.
 */
using UnityEngine;

public class ProductEffectValueData_806 : EffectValueData
{
}
