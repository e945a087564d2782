// Replacement for UnityDI's container: registrations by type, Resolve, and BuildUp filling [Dependency] fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityDI
{
    public class Container
    {
        private readonly Dictionary<Type, Func<object>> _providers = new Dictionary<Type, Func<object>>();

        /// <summary>
        /// One instance for the whole game: a component is the one in the loaded scenes, else one made on a
        /// new object named after its type that survives scene loads; any other class is constructed once.
        /// </summary>
        public void RegisterUnitySingleton<T>() where T : class
        {
            if (typeof(Component).IsAssignableFrom(typeof(T)))
            {
                RegisterComponentSingleton(typeof(T));
            }
            else
            {
                RegisterSingleton(typeof(T), () => Activator.CreateInstance(typeof(T), true));
            }
        }

        public void RegisterUnityMonoBehaviourSingleton<T>() where T : MonoBehaviour
        {
            RegisterComponentSingleton(typeof(T));
        }

        /// <summary>
        /// The asset at Resources/&lt;type name&gt;.
        /// </summary>
        public void RegisterUnityScriptableObject<T>() where T : ScriptableObject
        {
            RegisterSingleton(typeof(T), () => Resources.Load<T>(typeof(T).Name));
        }

        /// <summary>
        /// The factory is called on every Resolve; it keeps its own instance if it should have one.
        /// </summary>
        public void RegisterCustom<T>(Func<T> factory) where T : class
        {
            _providers[typeof(T)] = () => factory();
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        /// <summary>
        /// Resolves every [Dependency] field of the object, its base classes' included.
        /// </summary>
        public void BuildUp(object target)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(DependencyAttribute), false))
                    {
                        field.SetValue(target, Resolve(field.FieldType));
                    }
                }
            }
        }

        private object Resolve(Type type)
        {
            Func<object> provider;
            if (!_providers.TryGetValue(type, out provider))
            {
                throw new InvalidOperationException("UnityDI: no registration for type " + type.FullName);
            }
            return provider();
        }

        private void RegisterSingleton(Type type, Func<object> create)
        {
            object instance = null;
            _providers[type] = () =>
            {
                // A destroyed Unity object is made again.
                if (instance == null || instance is Object unityObject && !unityObject)
                {
                    // Kept before it is built up, so that a dependency that needs it back gets this one.
                    instance = create();
                    BuildUp(instance);
                }
                return instance;
            };
        }

        private void RegisterComponentSingleton(Type type)
        {
            Component instance = null;
            _providers[type] = () =>
            {
                // One placed in a scene belongs to that scene: once it is unloaded, the next Resolve looks again.
                if (!instance)
                {
                    instance = (Component)Object.FindObjectOfType(type);
                    if (instance)
                    {
                        BuildUp(instance);
                    }
                    else
                    {
                        // Made inactive so that its Awake runs with its dependencies already filled.
                        var gameObject = new GameObject(type.Name);
                        gameObject.SetActive(false);
                        Object.DontDestroyOnLoad(gameObject);
                        instance = gameObject.AddComponent(type);
                        BuildUp(instance);
                        gameObject.SetActive(true);
                    }
                }
                return instance;
            };
        }
    }
}
