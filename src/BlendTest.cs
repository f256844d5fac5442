/*
 * A serializable IBlend sample that holds one int field and always reports the fixed result "test
 * pass".
 */
using System;
using UnityEngine;

[Serializable]
public class BlendTest : IBlend
{
	public int testVaule;

	public string TestResult => "test pass";
}
