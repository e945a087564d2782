// Stand-in for Photon PUN's PhotonView and its RPCs: a networked object's id, owner and instantiation data;
// RPCs run on this machine (offline, the only one in the room) and, online, on the targets through the server;
// the owner's OnPhotonSerializeView streams reach the others' copies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public enum PhotonTargets
{
    All
}

/// <summary>Marks a method that PhotonView.RPC may call.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly double timestamp;
    public readonly PhotonView photonView;

    public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
    {
        sender = player;
        this.timestamp = timestamp;
        photonView = view;
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    private static readonly Dictionary<int, PhotonView> _views = new Dictionary<int, PhotonView>();

    public int viewID;
    public int ownerId;
    public byte group;
    public object[] instantiationData;

    /// <summary>The owner of the view; null for a scene view (owner id 0), which the master client controls.</summary>
    public PhotonPlayer owner
    {
        get { return PhotonPlayer.Find(ownerId); }
    }

    public bool isMine
    {
        get { return ownerId == PhotonNetwork.player.ID || (owner == null && PhotonNetwork.isMasterClient); }
    }

    private static object _idScene;
    private static int _lastSceneViewId;

    internal static void Reset()
    {
        _views.Clear();
        _idScene = null;
    }

    internal static List<PhotonView> Live()
    {
        return _views.Values.Where(v => v).ToList();
    }

    // A view placed in the scene gets a scene id (owner 0) here, numbered in each scene from 1 so that every client
    // that loads the scene gives its views the same ids; an instantiated one came with its id.
    private void Awake()
    {
        if (viewID == 0)
        {
            if (_idScene != gameObject._scene)
            {
                _idScene = gameObject._scene;
                _lastSceneViewId = 0;
            }
            do
            {
                viewID = ++_lastSceneViewId;
            }
            while (Find(viewID) != null);
        }
        _views[viewID] = this;
    }

    private void OnDestroy()
    {
        if (_views.TryGetValue(viewID, out PhotonView view) && view == (object)this)
        {
            _views.Remove(viewID);
        }
    }

    public static PhotonView Get(Component component)
    {
        return component.GetComponent<PhotonView>();
    }

    public static PhotonView Find(int viewID)
    {
        return _views.TryGetValue(viewID, out PhotonView view) && view ? view : null;
    }

    /// <summary>Calls the [PunRPC] method on this view's object for all: here at once and, online, on the others.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!CanSend(methodName))
        {
            return;
        }
        parameters = parameters ?? new object[0];
        double timestamp = PhotonNetwork.time;
        if (PhotonNetwork.OnlineRoom)
        {
            PhotonNetwork.SendEvent(0, 0, false, "rpc", viewID, methodName, parameters, timestamp);
        }
        Execute(methodName, parameters, PhotonNetwork.player, timestamp);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (!CanSend(methodName))
        {
            return;
        }
        parameters = parameters ?? new object[0];
        if (targetPlayer != null && targetPlayer.IsLocal)
        {
            Execute(methodName, parameters, PhotonNetwork.player, PhotonNetwork.time);
        }
        else if (targetPlayer != null && PhotonNetwork.OnlineRoom)
        {
            PhotonNetwork.SendEvent(2, targetPlayer.ID, false, "rpc", viewID, methodName, parameters, PhotonNetwork.time);
        }
    }

    private static bool CanSend(string methodName)
    {
        if (!PhotonNetwork.connected)
        {
            Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
            return false;
        }
        if (!PhotonNetwork.inRoom)
        {
            Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
            return false;
        }
        return true;
    }

    // Calls the [PunRPC] methods of that name on the object's MonoBehaviours, adding the PhotonMessageInfo when asked for.
    internal void Execute(string methodName, object[] parameters, PhotonPlayer sender, double timestamp)
    {
        bool found = false;
        foreach (UnityEngine.MonoBehaviour behaviour in GetComponents<UnityEngine.MonoBehaviour>())
        {
            foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.Name != methodName || !method.IsDefined(typeof(PunRPC), true))
                {
                    continue;
                }
                ParameterInfo[] declared = method.GetParameters();
                object[] args = parameters;
                if (declared.Length == parameters.Length + 1 && declared[declared.Length - 1].ParameterType == typeof(PhotonMessageInfo))
                {
                    args = parameters.Concat(new object[] { new PhotonMessageInfo(sender, timestamp, this) }).ToArray();
                }
                if (declared.Length != args.Length)
                {
                    continue;
                }
                found = true;
                Invoke(behaviour, method, args);
            }
        }
        if (!found)
        {
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) or @PunRPC(JS) property! Args: "
                + string.Join(", ", parameters.Select(p => p == null ? "null" : p.GetType().Name)));
        }
    }

    /// <summary>The owner's side: what the object's OnPhotonSerializeView methods write, or null when it has none.</summary>
    internal object[] Serialize(double timestamp)
    {
        var stream = new PhotonStream(true, null);
        return Observe(stream, new PhotonMessageInfo(PhotonNetwork.player, timestamp, this)) ? stream.ToArray() : null;
    }

    /// <summary>The others' side: the owner's values, read by the same methods in the same order.</summary>
    internal void Deserialize(object[] values, PhotonPlayer sender, double timestamp)
    {
        if (!isMine)
        {
            Observe(new PhotonStream(false, values), new PhotonMessageInfo(sender, timestamp, this));
        }
    }

    private bool Observe(PhotonStream stream, PhotonMessageInfo info)
    {
        bool any = false;
        foreach (UnityEngine.MonoBehaviour behaviour in GetComponents<UnityEngine.MonoBehaviour>())
        {
            for (Type type = behaviour.GetType(); type != typeof(UnityEngine.MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, new[] { typeof(PhotonStream), typeof(PhotonMessageInfo) }, null);
                if (method != null)
                {
                    any = true;
                    Invoke(behaviour, method, new object[] { stream, info });
                    break;
                }
            }
        }
        return any;
    }

    private static void Invoke(UnityEngine.MonoBehaviour behaviour, MethodInfo method, object[] args)
    {
        try
        {
            method.Invoke(behaviour, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }
}

/// <summary>PUN's extension methods on GameObject.</summary>
public static class GameObjectExtensions
{
    public static PhotonView GetPhotonView(this GameObject go)
    {
        return go.GetComponent<PhotonView>();
    }
}
