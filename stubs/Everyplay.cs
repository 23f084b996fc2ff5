/*
 * Stand-in for the gameplay-video recorder plug-in: recording is always supported, starting and
 * stopping only raise RecordingStarted and RecordingStopped, and Show, PlayLastRecording and
 * SetMetadata print one line each. Nothing is recorded.
 */
using UnityEngine;
using System;

public static class Everyplay {
	public static Action RecordingStarted;
	public static Action RecordingStopped;

	public static bool IsRecordingSupported() {
		return true;
	}

	public static void StartRecording() {
		if (RecordingStarted != null)
			RecordingStarted();
	}

	public static void StopRecording() {
		if (RecordingStopped != null)
			RecordingStopped();
	}

	public static void Show() {
		Debug.Log("Everyplay.Show");
	}

	public static void PlayLastRecording() {
		Debug.Log("Everyplay.PlayLastRecording");
	}

	public static void SetMetadata(string key, object val) {
		Debug.Log("Everyplay.SetMetadata " + key + "=" + val);
	}

	// Clears the callbacks between runs of the host.
	internal static void ResetForHost() {
		RecordingStarted = null;
		RecordingStopped = null;
	}
}
