// Stand-in for EasyTouch 5 (HedgehogTeam.EasyTouch): the host feeds touches with SimulateTouch right
// before a frame; a hidden EasyTouch behaviour raises On_TouchStart, On_TouchDown (every frame while
// the finger is held) and On_TouchUp in its Update, each with a Gesture.
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int fingerIndex;
        /// <summary>Screen pixels.</summary>
        public Vector2 position;
        public Vector2 startPosition;
        /// <summary>Move since the previous event of this finger.</summary>
        public Vector2 deltaPosition;
        /// <summary>Seconds (real time) since the finger went down.</summary>
        public float actionTime;
        /// <summary>The GameObject whose 2D collider is under the finger, or null.</summary>
        public GameObject pickedObject;
    }

    public class EasyTouch : MonoBehaviour
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchDownHandler On_TouchDown;
        public static event TouchUpHandler On_TouchUp;

        class Finger
        {
            public Vector2 start, position, lastRaised;
            public float startTime;
            public bool began, ended;
        }

        static readonly SortedDictionary<int, Finger> s_Fingers = new SortedDictionary<int, Finger>();
        static EasyTouch s_Instance;

        /// <summary>
        /// Host: one finger event before Engine.Step(). Began starts the finger (raising On_TouchStart
        /// then On_TouchDown), Moved/Stationary move it (On_TouchDown), Ended lifts it (On_TouchUp).
        /// </summary>
        public static void SimulateTouch(TouchPhase phase, Vector2 screenPosition, int fingerIndex = 0)
        {
            if (s_Instance == null)
            {
                s_Fingers.Clear();
                var go = new GameObject("EasyTouch");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<EasyTouch>();
            }
            Input.mousePosition = new Vector3(screenPosition.x, screenPosition.y, 0f);
            Finger finger;
            if (phase == TouchPhase.Began || !s_Fingers.TryGetValue(fingerIndex, out finger))
            {
                finger = new Finger { start = screenPosition, lastRaised = screenPosition, startTime = Time.realtimeSinceStartup, began = true };
                s_Fingers[fingerIndex] = finger;
            }
            finger.position = screenPosition;
            if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
                finger.ended = true;
        }

        void Update()
        {
            foreach (var pair in new List<KeyValuePair<int, Finger>>(s_Fingers))
            {
                Finger finger = pair.Value;
                if (finger.began)
                {
                    finger.began = false;
                    On_TouchStart?.Invoke(MakeGesture(pair.Key, finger));
                }
                if (finger.ended)
                {
                    s_Fingers.Remove(pair.Key);
                    On_TouchUp?.Invoke(MakeGesture(pair.Key, finger));
                }
                else
                {
                    On_TouchDown?.Invoke(MakeGesture(pair.Key, finger));
                }
            }
        }

        static Gesture MakeGesture(int fingerIndex, Finger finger)
        {
            var gesture = new Gesture
            {
                fingerIndex = fingerIndex,
                position = finger.position,
                startPosition = finger.start,
                deltaPosition = finger.position - finger.lastRaised,
                actionTime = Time.realtimeSinceStartup - finger.startTime,
                pickedObject = Pick(finger.position)
            };
            finger.lastRaised = finger.position;
            return gesture;
        }

        static GameObject Pick(Vector2 screenPosition)
        {
            Camera camera = Camera.main;
            if (camera == null)
                return null;
            Collider2D hit = Physics2D.OverlapPoint(camera.ScreenToWorldPoint(screenPosition));
            return hit != null ? hit.gameObject : null;
        }
    }
}
