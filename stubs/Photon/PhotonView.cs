// Stand-in for Photon PUN's PhotonView and its RPCs: a networked object's id, owner and instantiation data;
// RPCs run on this machine, the only one in an offline room.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public enum PhotonTargets
{
    All,
    Others,
    MasterClient,
    AllBuffered,
    OthersBuffered,
    AllViaServer,
    AllBufferedViaServer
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

    internal static void Reset()
    {
        _views.Clear();
    }

    // A view placed in the scene gets a scene id (owner 0) here; an instantiated one came with its id.
    private void Awake()
    {
        if (viewID == 0)
        {
            viewID = PhotonNetwork.AllocateViewId(0);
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

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // Others get nothing offline; the server client will send to them from here.
        bool toSelf = target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered;
        Send(methodName, toSelf, parameters);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        Send(methodName, targetPlayer != null && targetPlayer.IsLocal, parameters);
    }

    private void Send(string methodName, bool toSelf, object[] parameters)
    {
        if (!PhotonNetwork.connected)
        {
            Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
            return;
        }
        if (!PhotonNetwork.inRoom)
        {
            Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
            return;
        }
        if (toSelf)
        {
            Execute(methodName, parameters ?? new object[0], PhotonNetwork.player);
        }
    }

    // Calls the [PunRPC] methods of that name on the object's MonoBehaviours, adding the PhotonMessageInfo when asked for.
    private void Execute(string methodName, object[] parameters, PhotonPlayer sender)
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
                    args = parameters.Concat(new object[] { new PhotonMessageInfo(sender, Time.time, this) }).ToArray();
                }
                if (declared.Length != args.Length)
                {
                    continue;
                }
                found = true;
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
        if (!found)
        {
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) or @PunRPC(JS) property! Args: "
                + string.Join(", ", parameters.Select(p => p == null ? "null" : p.GetType().Name)));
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
