/*
 * Stand-in for the PlayerPrefs extension script: stores bools, quaternions and arrays of vectors
 * and quaternions in PlayerPrefs under the given key. A bool is an int (1 or 0); the others are
 * text: numbers in invariant culture, ',' between the parts of one value, '|' between values.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Text;

public static class PlayerPrefsX {

	public static void SetBool(string name, bool value) {
		PlayerPrefs.SetInt(name, value ? 1 : 0);
	}

	public static bool GetBool(string name) {
		return PlayerPrefs.GetInt(name) == 1;
	}

	public static bool SetVector3Array(string key, Vector3[] vector3Array) {
		StringBuilder sb = new StringBuilder();
		if (vector3Array != null) {
			for (int i = 0; i < vector3Array.Length; i++) {
				if (i > 0) sb.Append('|');
				Vector3 v = vector3Array[i];
				sb.Append(Num(v.x)).Append(',').Append(Num(v.y)).Append(',').Append(Num(v.z));
			}
		}
		return Store(key, sb.ToString());
	}

	public static Vector3[] GetVector3Array(string key) {
		string[] items = Items(key);
		Vector3[] result = new Vector3[items.Length];
		for (int i = 0; i < items.Length; i++) {
			float[] f = Parts(items[i], 3);
			result[i] = new Vector3(f[0], f[1], f[2]);
		}
		return result;
	}

	public static bool SetQuaternion(string key, Quaternion quaternion) {
		return Store(key, Quat(quaternion));
	}

	public static Quaternion GetQuaternion(string key) {
		if (!PlayerPrefs.HasKey(key))
			return new Quaternion(0f, 0f, 0f, 0f);
		float[] f = Parts(PlayerPrefs.GetString(key), 4);
		return new Quaternion(f[0], f[1], f[2], f[3]);
	}

	public static bool SetQuaternionArray(string key, Quaternion[] quaternionArray) {
		StringBuilder sb = new StringBuilder();
		if (quaternionArray != null) {
			for (int i = 0; i < quaternionArray.Length; i++) {
				if (i > 0) sb.Append('|');
				sb.Append(Quat(quaternionArray[i]));
			}
		}
		return Store(key, sb.ToString());
	}

	public static Quaternion[] GetQuaternionArray(string key) {
		string[] items = Items(key);
		Quaternion[] result = new Quaternion[items.Length];
		for (int i = 0; i < items.Length; i++) {
			float[] f = Parts(items[i], 4);
			result[i] = new Quaternion(f[0], f[1], f[2], f[3]);
		}
		return result;
	}

	static bool Store(string key, string text) {
		try {
			PlayerPrefs.SetString(key, text);
			return true;
		} catch (Exception) {
			return false;
		}
	}

	static string Quat(Quaternion q) {
		return Num(q.x) + "," + Num(q.y) + "," + Num(q.z) + "," + Num(q.w);
	}

	static string Num(float f) {
		return f.ToString("R", CultureInfo.InvariantCulture);
	}

	// The stored values of key, or none when the key is missing or empty.
	static string[] Items(string key) {
		if (!PlayerPrefs.HasKey(key))
			return new string[0];
		string text = PlayerPrefs.GetString(key);
		if (string.IsNullOrEmpty(text))
			return new string[0];
		return text.Split('|');
	}

	// count numbers of one value; a missing or unreadable part is 0.
	static float[] Parts(string item, int count) {
		float[] f = new float[count];
		string[] parts = (item ?? "").Split(',');
		for (int i = 0; i < count && i < parts.Length; i++) {
			float v;
			if (float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v))
				f[i] = v;
		}
		return f;
	}
}
