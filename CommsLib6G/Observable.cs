/*
 * Keeps a list of observers and, whenever a derived class calls Notify, calls OnNext on each one
 * in subscription order on the caller's thread. Subscribe ignores an observer already in the list
 * and returns a token whose Dispose removes that observer from the same list; disposing it twice
 * has no further effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CommsLib6G	
{
    public class Observable<T> : IObservable<T>
    {
        private List<IObserver<T>> observers;

        public Observable()
        {
            observers = new List<IObserver<T>>();
        }

        protected void Notify(T obj)
        {
            foreach (var observer in observers)
            {
                observer.OnNext(obj);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (!observers.Contains(observer))
            {
                observers.Add(observer);
            }
            return new Unsubscriber(observers, observer);
        }

        private class Unsubscriber : IDisposable
        { 
            private List<IObserver<T>> observers;
            private IObserver<T> observer;

            public Unsubscriber(List<IObserver<T>> observers, IObserver<T> observer)
            {
                this.observers = observers;
                this.observer = observer;
            }
            public void Dispose()
            {
                if (observer != null && observers.Contains(observer))
                    observers.Remove(observer);
            }
        }
    }
}
