/*
 * Keeps a named state string for each configured layer, plus an optional history stack per layer,
 * so callers can switch layers and later jump back. Set is the one path that changes a state: it
 * checks the name, skips no-op changes, maintains the stack, then raises LayerChanged and
 * SetChanged. SetFromStack and the stack queries find the per-layer stack by layer name.
 * GetLayerState and IsSet read the lookup built in AwakeEx, so they need AwakeEx to have run
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;

namespace TordeRel
{
    public class LayerManager : SingletonInitializationBehaviour<LayerManager>
    {
        [Serializable]
        public class LayerStack
        {
            public string layer;
            public List<string> stack = new List<string>();
            public LayerStack(string layer)
            {
                this.layer = layer;
            }
            public string Pop()
            {
                string s = this.stack[this.stack.Count - 1];
                this.stack.RemoveAt(this.stack.Count - 1);
                return s;
            }
            public string Top()
            {
                return this.stack[this.stack.Count - 1];
            }

            public void Push(string s)
            {
                this.stack.Add(s);
            }

            internal void Clear()
            {
                this.stack.Clear();
            }
        }
        [Serializable]
        private class LayerDefinition
        {
            public string name = string.Empty;
            public string state = string.Empty;
            /// <summary>
            /// Copied into state by AwakeEx, so every run starts from this value whatever state was
            /// serialized.
            /// </summary>
            public string buildStartState = string.Empty;
        }

        [SerializeField]
        LayerManager.LayerDefinition[] layerDefinitions;
        Dictionary<string, LayerManager.LayerDefinition> layerLookUp;

        [SerializeField]
        private List<LayerManager.LayerStack> layerStacks = new List<LayerManager.LayerStack>();

        public delegate void LayerChangeListener(string layer, string oldState, string newState);
        public event LayerChangeListener LayerChanged;

        protected override System.Collections.IEnumerable AwakeEx()
        {
            foreach (LayerManager.LayerDefinition ld in this.layerDefinitions)
            {
                ld.state = ld.buildStartState;
            }
            // Built after the reset so lookups see the start states. ToDictionary throws
            // ArgumentException if two definitions share a name.
            this.layerLookUp = this.layerDefinitions.ToDictionary(x => x.name, x => x);
            return base.AwakeEx();
        }

        public void Set(LayerState state, bool oldLayerToStack = false)
        {
            this.Set(state.layer, state.state, oldLayerToStack);
        }

        public void Set(string layerName, string state, bool oldLayerToStack = false)
        {
            if (!this.layerLookUp.ContainsKey(layerName))
            {
                Debug.LogWarning("Undefined layer " + StringHelper.Quoted(layerName));
                return;
            }
            LayerManager.LayerDefinition layerDefinition = this.layerLookUp[layerName];

            // Setting the current state again returns early, so there is no stack change, no
            // LayerChanged and no SetChanged.
            if (layerDefinition.state == state)
            {
                return;
            }
            LayerManager.LayerStack ls = this.layerStacks.FirstOrDefault(x => x.layer == layerName);

            // Wenn der neue Layer-State leer ist, dann heißt das, dass wir niemals zurückspringen wollen.
            // also löschen wir in diesem Moment den alten Stack
            if (string.IsNullOrEmpty(state))
            {
                this.ClearStack(layerDefinition.name);
            }

            // Jumping to a state already on the stack unwinds back to it. With stack [A, B, C] and
            // Set to B, C and then B are popped, leaving [A]. Nothing new is pushed, even if
            // oldLayerToStack is set.
            if (ls != null && ls.stack.Contains(state))
            {
                while (ls.Top() != state)
                {
                    ls.Pop();
                }
                state = ls.Pop();
            }
            else if (oldLayerToStack)
            {
                // Pushes only when the target was not found on the stack, so forward moves build
                // history and backward jumps consume it.
                this.AddToStack(layerDefinition.name, layerDefinition.state);
            }

            string old = layerDefinition.state;
            layerDefinition.state = state;
            
            if (this.LayerChanged != null)
            {
                this.LayerChanged(layerName, old, state);
            }
            // Runs after the event, also for a change to the empty state.
            base.SetChanged();
        }

        public string GetLayerState(string layerName)
        {
            if (!this.layerLookUp.ContainsKey(layerName))
            {
                Debug.LogWarning("Undefined layer " + StringHelper.Quoted(layerName));
                // An unknown layer reads as empty, the same as a defined layer that has no state.
                return string.Empty;
            }
            return this.layerLookUp[layerName].state;
        }

        /// <summary>
        /// The default empty state makes IsSet(layer) test whether the layer is currently empty.
        /// </summary>
        public bool IsSet(string layerName, string state = "")
        {
            if (!this.layerLookUp.ContainsKey(layerName))
            {
                Debug.LogWarning("Undefined layer " + StringHelper.Quoted(layerName));
                return false;
            }
            return this.layerLookUp[layerName].state == state;
        }

        private void AddToStack(string layerName, string state)
        {
            LayerManager.LayerStack stack = this.layerStacks.FirstOrDefault(x => x.layer == layerName);
            if (stack == null)
            {
                stack = new LayerManager.LayerStack(layerName);
                this.layerStacks.Add(stack);
            }
            stack.Push(state);
        }

        private void ClearStack(string layerName)
        {
            LayerManager.LayerStack stack = this.layerStacks.FirstOrDefault(x => x.layer == layerName);
            if (stack != null)
            {
                stack.Clear();
            }
        }

        /// <summary>
        /// Restores the previous state by popping it and passing it to Set. If the same value sits
        /// lower on the stack, Set unwinds to that copy as well. A missing or empty stack sets the
        /// layer to the empty state instead.
        /// </summary>
        public void SetFromStack(string layerName)
        {
            LayerManager.LayerStack stack = this.layerStacks.FirstOrDefault(x => x.layer == layerName);
            if (stack == null || stack.stack.Count == 0)
            {
                this.Set(layerName, string.Empty);
                return;
            }
            this.Set(layerName, stack.Pop());
        }

        public bool HasSomethingOnStack(string layerName)
        {
            LayerManager.LayerStack stack = this.layerStacks.FirstOrDefault(x => x.layer == layerName);
            if (stack == null || stack.stack.Count == 0)
            {
                return false;
            }
            return true;
        }

        public string TopOfStack(string layerName)
        {
            LayerManager.LayerStack stack = this.layerStacks.FirstOrDefault(x => x.layer == layerName);
            if (stack == null || stack.stack.Count == 0)
            {
                // Returns null, not empty, when there is no history, so callers can tell it apart
                // from a stored empty state.
                return null;
            }
            return stack.Top();
        }
    }
}
