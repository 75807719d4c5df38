using System;
using UnityEngine;

// Целое, которое хранится в памяти зашифрованным (защита от поиска и правки значения в памяти)
[Serializable]
public class ProtectedInt32
{
	private static readonly System.Random random = new System.Random();

	[SerializeField]
	private int encrypted;

	[SerializeField]
	private int key;

	public int Value
	{
		get { return encrypted ^ key; }
		set
		{
			key = random.Next();
			encrypted = value ^ key;
		}
	}
}
