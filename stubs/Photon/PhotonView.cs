// Stand-in for Photon PUN classic: PhotonView.
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : Component
{
    // Every view belongs to this client (PhotonNetwork.Instantiate included) unless another player instantiated it.
    public bool isMine { get; internal set; } = true;
    public int viewID { get; set; }
    public object[] instantiationData { get; internal set; }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // Offline there are no other clients, so Others reaches nobody.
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
