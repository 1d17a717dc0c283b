/*
 * Builds a view through a subclass-supplied Load, then assigns the given events object as its
 * Listener before returning it, so a caller always gets back an instance that is already wired.
 */
using UnityEngine;

namespace peldador.Utils.DependencyInjection
{
    public abstract class BaseDependencyInjectionFactory
    {
        protected abstract T Load<T, TEvents>() where T : ICaller<TEvents> where TEvents : IEvents;

        public T Create<T, TEvents>(TEvents caller) where T : ICaller<TEvents> where TEvents : IEvents
        {
            T view = Load<T, TEvents>();
            view.Listener = caller;

            return view;
        }
    }
}
