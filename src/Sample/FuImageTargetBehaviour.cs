/*
 * Extends the EasyAR image-target behaviour by attaching logging handlers to its found, lost, load
 * and unload events in Awake. Finding the target also calls RedPackActive on the FuCardMannger of
 * the scene object "GO"; the other handlers only log.
 */
using EasyAR;
using UnityEngine;

namespace Sample
{
    public class FuImageTargetBehaviour : ImageTargetBehaviour
    {
        protected override void Awake()
        {
            base.Awake();
            TargetFound += OnTargetFound;
            TargetLost += OnTargetLost;
            TargetLoad += OnTargetLoad;
            TargetUnload += OnTargetUnload;
        }

        private void OnTargetFound(TargetAbstractBehaviour behaviour)
        {
            Debug.Log("Found: " + Target.Id);
            // "GO" is looked up on each detection, and this throws if that object or its
            // FuCardMannger is missing.
            GameObject.Find("GO").transform.GetComponent<FuCardMannger>().RedPackActive();
        }

        private void OnTargetLost(TargetAbstractBehaviour behaviour)
        {
            Debug.Log("Lost: " + Target.Id);
        }

        private void OnTargetLoad(ImageTargetBaseBehaviour behaviour, ImageTrackerBaseBehaviour tracker, bool status)
        {
            Debug.Log("Load target (" + status + "): " + Target.Id + " (" + Target.Name + ")" + "  -> " + tracker);
        }

        private void OnTargetUnload(ImageTargetBaseBehaviour behaviour, ImageTrackerBaseBehaviour tracker, bool status)
        {
            Debug.Log("Unload target (" + status + "): " + Target.Id + " (" + Target.Name + ")" + "  -> " + tracker);
        }
    }
}
