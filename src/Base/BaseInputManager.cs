/*
 * Keeps this singleton's list of input listeners. Only on a frame after the static
 * inputListenerChanged flag is set does it drop listeners marked toRemove and work out the highest
 * inputGroup among listeners that can receive input.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Base
{
    public abstract class BaseInputManager<T> : BaseSingleton<T> where T : BaseInputManager<T> 
    {

        protected List<BaseInputListener> inputList = new List<BaseInputListener>();
        public static bool inputListenerChanged = false;

        [HideInInspector]
        public bool uiClicked = false;

        public int topGroup = 0;

        public virtual void AddInputListener(BaseInputListener l) {
            this.inputList.Add(l);
        }

        protected virtual void Update() {
            if (inputListenerChanged) {
                // Starts from 0, so topGroup stays 0 when no listener that can receive input has a
                // positive group.
                topGroup = 0;
                for (var i = 0; i < inputList.Count; i++) {
                    var l = inputList[i];
                    if (l.toRemove) {
                        inputList.Remove(l);
                        // Steps back so the item that moved into index i after the removal is
                        // still checked.
                        i--;
                    }else if (l.CanReceiveInput() && l.inputGroup > topGroup) {
                        topGroup = l.inputGroup;
                    }
                }
                inputListenerChanged = false;
            } 
        }
    }
}
