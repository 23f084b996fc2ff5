/*
 * Stand-in for the PlayerPrefs extension script: stores bools, quaternions and arrays of vectors
 * and quaternions in PlayerPrefs under the given key. A bool is an int (1 or 0); the others are
 * text: numbers in invariant culture, ',' between the parts of one value, '|' between values.
 */
using UnityEngine;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;

public static class PlayerPrefsX {

	public static void SetBool(string name, bool value) {
		PlayerPrefs.SetInt(name, value ? 1 : 0);
	}

	public static bool GetBool(string name) {
		return PlayerPrefs.GetInt(name) == 1;
	}

	public static bool SetVector3Array(string key, Vector3[] vector3Array) {
		return Store(key, vector3Array.Select(v => new[] { v.x, v.y, v.z }));
	}

	public static Vector3[] GetVector3Array(string key) {
		return Values(key).Select(f => new Vector3(f[0], f[1], f[2])).ToArray();
	}

	public static bool SetQuaternion(string key, Quaternion quaternion) {
		return SetQuaternionArray(key, new[] { quaternion });
	}

	public static Quaternion GetQuaternion(string key) {
		Quaternion[] q = GetQuaternionArray(key);
		return q.Length == 0 ? new Quaternion(0f, 0f, 0f, 0f) : q[0];
	}

	public static bool SetQuaternionArray(string key, Quaternion[] quaternionArray) {
		return Store(key, quaternionArray.Select(q => new[] { q.x, q.y, q.z, q.w }));
	}

	public static Quaternion[] GetQuaternionArray(string key) {
		return Values(key).Select(f => new Quaternion(f[0], f[1], f[2], f[3])).ToArray();
	}

	static bool Store(string key, IEnumerable<float[]> values) {
		PlayerPrefs.SetString(key, string.Join("|", values.Select(v => string.Join(",", v.Select(f => f.ToString("R", CultureInfo.InvariantCulture))))));
		return true;
	}

	// The stored values of key, none when the key is missing or empty.
	static IEnumerable<float[]> Values(string key) {
		string text = PlayerPrefs.GetString(key);
		if (text == "")
			return new float[0][];
		return text.Split('|').Select(v => v.Split(',').Select(f => float.Parse(f, CultureInfo.InvariantCulture)).ToArray());
	}
}
