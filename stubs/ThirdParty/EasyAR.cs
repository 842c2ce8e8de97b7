// Stand-in for the EasyAR SDK (the AR camera), which can't be had here, written from the scripts' calls:
// the camera device (capturing or not), the AR camera (RenderReality), the engine's pause and resume,
// the image tracker and image targets with their four events. Nothing is seen: the player reports what the
// camera sees with ImageTargetBaseBehaviour.Simulate(name, found), which shows or hides the image targets of
// that name (hidden once loaded, as the SDK does) and raises TargetFound or TargetLost on them, while a camera
// device captures and the engine runs.
using System;
using System.Linq;
using UnityEngine;

namespace EasyAR
{
    public static class Engine
    {
        public static bool Paused { get; private set; }
        public static void Pause() => Paused = true;
        public static void Resume() => Paused = false;
    }

    public class ARBuilder
    {
        public static readonly ARBuilder Instance = new ARBuilder();
        public CameraDeviceBehaviour[] CameraDeviceBehaviours => UnityEngine.Object.FindObjectsOfType<CameraDeviceBehaviour>();
    }

    public class CameraDeviceBehaviour : MonoBehaviour
    {
        public bool Opened { get; private set; }
        public bool Capturing { get; private set; }
        public void Close() => Opened = Capturing = false;
        public void StartCapture() => Opened = Capturing = true;
        public void StopCapture() => Capturing = false;
    }

    public class ARCameraBaseBehaviour : MonoBehaviour
    {
        public bool RenderReality = true;
    }

    public class ImageTrackerBaseBehaviour : MonoBehaviour { }

    public class ImageTarget
    {
        static int nextId = 1;
        public int Id { get; } = nextId++;
        public string Name { get; set; }
    }

    public class TargetAbstractBehaviour : MonoBehaviour
    {
        public event Action<TargetAbstractBehaviour> TargetFound, TargetLost;
        protected void Raise(bool found) => (found ? TargetFound : TargetLost)?.Invoke(this);
    }

    public class ImageTargetBaseBehaviour : TargetAbstractBehaviour
    {
        /// <summary>The target's name, as set in the scene; Target carries it once loaded.</summary>
        public string Name;
        public ImageTarget Target { get; private set; }
        public event Action<ImageTargetBaseBehaviour, ImageTrackerBaseBehaviour, bool> TargetLoad, TargetUnload;
        ImageTrackerBaseBehaviour tracker;

        protected virtual void Awake() { }

        void Start()
        {
            Target = new ImageTarget { Name = Name };
            tracker = FindObjectOfType<ImageTrackerBaseBehaviour>();
            TargetLoad?.Invoke(this, tracker, tracker != null);
            gameObject.SetActive(false); // as the SDK's GameObjectActiveControl: a target shows only while seen
        }

        void OnDestroy()
        {
            if (Target != null) TargetUnload?.Invoke(this, tracker, tracker != null);
        }

        /// <summary>The player's side: the camera sees (found) or loses image target NAME.</summary>
        public static void Simulate(string name, bool found)
        {
            if (Engine.Paused || !ARBuilder.Instance.CameraDeviceBehaviours.Any(c => c.Capturing)) return;
            foreach (var t in UnityEngine.Engine.AllObjects().SelectMany(g => g.GetComponents<ImageTargetBaseBehaviour>()).ToArray())
                if (t.Target?.Name == name) { t.gameObject.SetActive(found); t.Raise(found); }
        }
    }

    public class ImageTargetBehaviour : ImageTargetBaseBehaviour { }
}
