// Stand-in for Photon PUN (classic) and its cloud. There is no network: this client is the only one
// in the process. An RPC runs on the scripts of its view's object here; the other player's copy is
// made and driven by the host (example/). Instantiate finds its prefab by name among the ones the
// host registers, as PUN loads them by name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum PhotonTargets { All }

public class PhotonView : MonoBehaviour
{
	public bool isMine;
	/// <summary>Each RPC sent from this view, as "Name(args)", oldest first.</summary>
	public List<string> sent;

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		(sent ??= new List<string>()).Add(methodName + "(" + string.Join(", ", parameters) + ")");
		foreach (var m in gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.Message(m, methodName, parameters, true);
	}
}

public class PhotonPlayer
{
	public readonly ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();

	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
	{
		foreach (var p in propertiesToSet) customProperties[p.Key] = p.Value;
	}
}

public class Room { }

public static class PhotonNetwork
{
	public static bool isMasterClient, connected;
	public static Room room;
	public static PhotonPlayer player = new PhotonPlayer();
	public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		var copy = (GameObject)Object.Instantiate(prefabs[prefabName], position, rotation);
		(copy.GetComponent<PhotonView>() ?? copy.AddComponent<PhotonView>()).isMine = true;
		return copy;
	}

	public static void Destroy(GameObject targetGo) { Object.Destroy(targetGo); }
	public static void LeaveRoom() { room = null; }
	public static void Disconnect() { room = null; connected = false; }
	public static void LoadLevel(string levelName) { Application.LoadLevel(levelName); }
}

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object> { }
}
