/*
 * Base for loaders that fill m_textAsset from a given file name.
 */
using UnityEngine;
using System.Security.Cryptography;


public abstract class LogicDataTextLoader 
{
	public TextAsset m_textAsset = null;

	public abstract void LoadTextAsset(string fileName);

	protected LogicDataTextLoader()
	{
	}
}
