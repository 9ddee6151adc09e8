// Stands in for MvvmLight's GalaSoft.MvvmLight.Ioc.SimpleIoc: one shared instance per registered type,
// made with the type's parameterless constructor on the first GetInstance.
using System;
using System.Collections.Generic;
using CommonServiceLocator;

namespace GalaSoft.MvvmLight.Ioc
{
    public class SimpleIoc : IServiceLocator
    {
        public static SimpleIoc Default { get; } = new SimpleIoc();

        private readonly Dictionary<Type, Lazy<object>> instancias = new Dictionary<Type, Lazy<object>>();

        public void Register<TClass>() where TClass : class
        {
            lock (instancias)
            {
                if (!instancias.ContainsKey(typeof(TClass)))
                    instancias[typeof(TClass)] = new Lazy<object>(() => Activator.CreateInstance(typeof(TClass)));
            }
        }

        public object GetInstance(Type serviceType)
        {
            Lazy<object> instancia;
            lock (instancias)
            {
                if (!instancias.TryGetValue(serviceType, out instancia))
                    throw new ActivationException("Type not registered: " + serviceType.FullName);
            }
            return instancia.Value;
        }

        /// <summary>
        /// This stub ignores the key, so every key gives the one shared instance, while MvvmLight's
        /// SimpleIoc keeps a separate instance for each key.
        /// </summary>
        public object GetInstance(Type serviceType, string key) => GetInstance(serviceType);

        public IEnumerable<object> GetAllInstances(Type serviceType)
        {
            if (IsRegistered(serviceType))
                yield return GetInstance(serviceType);
        }

        public TService GetInstance<TService>() => (TService)GetInstance(typeof(TService));

        public TService GetInstance<TService>(string key) => GetInstance<TService>();

        public IEnumerable<TService> GetAllInstances<TService>()
        {
            foreach (object instancia in GetAllInstances(typeof(TService)))
                yield return (TService)instancia;
        }

        public object GetService(Type serviceType) => IsRegistered(serviceType) ? GetInstance(serviceType) : null;

        private bool IsRegistered(Type serviceType)
        {
            lock (instancias) return instancias.ContainsKey(serviceType);
        }
    }
}
