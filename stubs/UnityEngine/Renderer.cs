// Stand-in for UnityEngine's Renderer family (Renderer, MeshRenderer, SkinnedMeshRenderer):
// materials (an instance made on first .material read, as the engine does), blend shape weights.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        internal Material[] m_Materials = new Material[0];
        bool[] m_Instanced = new bool[0];

        public Bounds bounds
        {
            // Treats the mesh as a unit cube centred on the transform position, sized by
            // lossyScale and ignoring rotation; Unity bounds the real mesh in world space.
            get { return new Bounds(transform.position, lossySize); }
        }

        Vector3 lossySize
        {
            get { return transform.lossyScale; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) sharedMaterials = new[] { value };
                else
                {
                    m_Materials[0] = value;
                    m_Instanced[0] = false;
                }
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                m_Instanced = new bool[m_Materials.Length];
            }
        }

        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
                return Instance(0);
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) Instance(i);
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        Material Instance(int i)
        {
            if (!m_Instanced[i] && m_Materials[i] != null)
            {
                Material copy = new Material(m_Materials[i]);
                copy.name = m_Materials[i].name + " (Instance)";
                m_Materials[i] = copy;
                m_Instanced[i] = true;
            }
            return m_Materials[i];
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        Mesh m_Mesh;
        Dictionary<int, float> m_Weights = new Dictionary<int, float>();

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        public void SetBlendShapeWeight(int index, float value)
        {
            m_Weights[index] = value;
        }

        public float GetBlendShapeWeight(int index)
        {
            float value;
            return m_Weights.TryGetValue(index, out value) ? value : 0f;
        }

        /// <summary>
        /// Copies only the shared mesh's vertices and bounds, ignoring blend shape weights and
        /// bones; Unity bakes the deformed pose.
        /// </summary>
        public void BakeMesh(Mesh mesh)
        {
            if (mesh != null && m_Mesh != null)
            {
                mesh.vertices = (Vector3[])m_Mesh.vertices.Clone();
                mesh.bounds = m_Mesh.bounds;
            }
        }
    }
}
