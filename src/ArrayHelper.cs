/*
 * Array utilities that return their result through an out parameter and leave the input array
 * unchanged. When the input is rejected, such as a bad index, a negative length or no matching
 * element, the input array itself is handed back, not a copy.
 */
using System;
using UnityEngine;
public class ArrayHelper : MonoBehaviour
{
	public static void AddObjectToArray<T>(T obj, T[] inArray, out T[] outArray)
	{
		T[] array = new T[inArray.Length + 1];
		for (int i = 0; i < inArray.Length; i++)
		{
			array[i] = inArray[i];
		}
		array[inArray.Length] = obj;
		outArray = array;
	}
	/// <summary>
	/// Elements before index keep their slot and later ones shift down by one; for example [a, b,
	/// c] with index 1 gives [a, c].
	/// </summary>
	public static void RemoveIndexFromArray<T>(int index, T[] inArray, out T[] outArray)
	{
		if (index < 0 || index >= inArray.Length)
		{
			outArray = inArray;
			return;
		}
		T[] array = new T[inArray.Length - 1];
		for (int i = 0; i < inArray.Length; i++)
		{
			if (i < index)
			{
				array[i] = inArray[i];
			}
			else
			{
				if (i > index)
				{
					array[i - 1] = inArray[i];
				}
			}
		}
		outArray = array;
	}
	/// <summary>
	/// Removes only the first element equal to obj. A null array gives an empty array, and obj must
	/// not be null because Equals is called on it.
	/// </summary>
	public static void RemoveObjectFromArray<T>(T obj, T[] inArray, out T[] outArray)
	{
		if (inArray == null)
		{
			outArray = new T[0];
			return;
		}
		for (int i = 0; i < inArray.Length; i++)
		{
			if (obj.Equals(inArray[i]))
			{
				ArrayHelper.RemoveIndexFromArray<T>(i, inArray, out outArray);
				return;
			}
		}
		outArray = inArray;
	}
	/// <summary>
	/// Copies the shorter of the two lengths: 3 to 5 keeps all three and adds two default slots,
	/// while 3 to 2 drops the last element.
	/// </summary>
	public static void ChangeArrayLength<T>(T[] inArray, int newLength, out T[] outArray)
	{
		if (newLength < 0)
		{
			outArray = inArray;
			return;
		}
		T[] array = new T[newLength];
		for (int i = 0; i < newLength && i < inArray.Length; i++)
		{
			array[i] = inArray[i];
		}
		outArray = array;
	}
	public static bool ArrayContains<T>(T obj, T[] inArray)
	{
		for (int i = 0; i < inArray.Length; i++)
		{
			if (obj.Equals(inArray[i]))
			{
				return true;
			}
		}
		return false;
	}
}
