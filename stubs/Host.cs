// Not Unity's API: the host's side of the stand-in engine, what the player and a scene file would do.
// It plays frames on game time, sets input, sends OnApplicationPause, registers Resources and prefab
// assets, and starts a new scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityHost
{
    public static class Host
    {
        /// <summary>
        /// Game seconds per frame at time scale 1.
        /// </summary>
        public const float FrameTime = 0.02f;

        static List<Action> posted = new List<Action>();

        /// <summary>
        /// An SDK's answer, heard at the start of the next frame.
        /// </summary>
        internal static void Post(Action answer)
        {
            posted.Add(answer);
        }

        public static void Run(float seconds)
        {
            for (float played = 0; played < seconds - 0.0001f; played += FrameTime)
            {
                Action[] answers = posted.ToArray();
                posted.Clear();
                foreach (Action answer in answers)
                {
                    try
                    {
                        answer();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                Time.deltaTime = FrameTime * Time.timeScale;
                Time.time += Time.deltaTime;
                Engine.Frame();
                Input.keysUp.Clear();
                Input.mouseDown = false;
            }
        }

        /// <summary>
        /// A key pressed and let go in the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Input.keysUp.Add(key);
        }

        /// <summary>
        /// The left button pressed at a screen point in the next frame.
        /// </summary>
        public static void Click(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.mouseDown = true;
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.touches = touches;
        }

        public static void Pause(bool paused)
        {
            Engine.SendAll("OnApplicationPause", paused);
        }

        /// <summary>
        /// Takes the object out of the scene, as a prefab asset that is only instantiated.
        /// </summary>
        public static T Asset<T>(T go) where T : UnityEngine.Object
        {
            GameObject g = go as GameObject;
            if (g != null)
                g.asset = true;
            return go;
        }

        public static void AddResource(string path, UnityEngine.Object asset)
        {
            Resources.assets[path] = Asset(asset);
        }

        /// <summary>
        /// Adds a component with its inspector fields set, as a scene file sets them: names and values
        /// in pairs, private fields included.
        /// </summary>
        public static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            T c = go.AddComponent<T>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                for (Type t = typeof(T); ; t = t.BaseType)
                {
                    if (t == null)
                        throw new MissingFieldException(typeof(T).Name, (string)fields[i]);
                    System.Reflection.FieldInfo f = t.GetField((string)fields[i], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                    if (f != null)
                    {
                        f.SetValue(c, fields[i + 1]);
                        break;
                    }
                }
            }
            return c;
        }

        /// <summary>
        /// An object of the scene by name, active or not.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(go => go.name == name && go.inScene);
        }

        /// <summary>
        /// A new empty scene: objects, invokes, prefs, resources, time, input and the SDKs' state.
        /// </summary>
        public static void NewScene()
        {
            foreach (GameObject go in Engine.objects.ToArray())
                Engine.DestroyTree(go);
            Engine.invokes.Clear();
            posted.Clear();
            PlayerPrefs.prefs.Clear();
            Resources.assets.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Input.touches = new Touch[0];
            Input.keysUp.Clear();
            Input.mouseDown = false;
            Sdks.Reset();
        }
    }
}
