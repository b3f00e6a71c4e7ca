// Stand-in for Photon PUN classic: PhotonView.
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : Component
{
    // Every view belongs to this client (PhotonNetwork.Instantiate included) unless another player instantiated it.
    public bool isMine { get; internal set; } = true;
    // A scene's view is 1 unless the scene sets another; network instantiations get theirs from the server.
    public int viewID { get; set; } = 1;
    public object[] instantiationData { get; internal set; }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // Reaches the others when in a room; All runs it here too.
        PhotonNetwork.SendRpc(viewID, methodName, parameters);
        if (target == PhotonTargets.All)
        {
            Execute(methodName, parameters);
        }
    }

    // Runs the [PunRPC] method of that name and argument list on every component of this view's object.
    internal void Execute(string methodName, object[] parameters)
    {
        bool found = false;
        foreach (MonoBehaviour component in gameObject.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = PhotonNetwork.FindMethod(component.GetType(), methodName, parameters)
                .FirstOrDefault(m => m.IsDefined(typeof(PunRPC), true));
            if (method != null)
            {
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, parameters, null);
                found = true;
            }
        }
        if (!found)
        {
            Debug.Log("photon: no [PunRPC] " + methodName + " with " + parameters.Length + " arguments on " + gameObject.name);
        }
    }
}
