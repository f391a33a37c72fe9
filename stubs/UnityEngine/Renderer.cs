// Stand-in for UnityEngine.Renderer and its kinds: they hold materials and draw nothing (Unity is absent).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        private Material[] slots = new Material[0];
        private readonly List<Material> instances = new List<Material>();

        // A copy made by this renderer the first time its material is asked for, as Unity does.
        private Material Own(int i)
        {
            if (slots[i] != null && !instances.Contains(slots[i]))
            {
                Material copy = new Material(slots[i]);
                copy.name = slots[i].name + " (Instance)";
                instances.Add(copy);
                slots[i] = copy;
            }
            return slots[i];
        }

        public Material sharedMaterial
        {
            get { return slots.Length > 0 ? slots[0] : null; }
            set
            {
                if (slots.Length == 0)
                    slots = new Material[1];
                slots[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])slots.Clone(); }
            set { slots = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material material
        {
            get { return slots.Length > 0 ? Own(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < slots.Length; i++)
                    Own(i);
                return sharedMaterials;
            }
            set { sharedMaterials = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
