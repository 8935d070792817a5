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
            public Vector2 position;
            public bool began, ended;
        }

        static readonly SortedDictionary<int, Finger> s_Fingers = new SortedDictionary<int, Finger>();
        static EasyTouch s_Instance;

        /// <summary>
        /// Host: one finger event before Engine.Step(). Began starts the finger (raising On_TouchStart
        /// then On_TouchDown), Moved moves it (On_TouchDown), Ended lifts it (On_TouchUp).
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
                finger = new Finger { began = true };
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
                pickedObject = Pick(finger.position)
            };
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
