/*
 * A serializable pair of a shader property name and its markAsNormal flag.
 */
using System;

[Serializable]
public class ShaderProperties
{
	public bool markAsNormal = false;
	public string propertyName;
	public ShaderProperties(bool normal, string name)
	{
		this.markAsNormal = normal;
		this.propertyName = name;
	}
}
