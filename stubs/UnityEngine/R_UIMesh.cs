// Stand-in for Unity's UI mesh types: UIVertex, VertexHelper, BaseMeshEffect (engine not available here).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>One vertex of a UI mesh; only its colour is read here, so it has no position or uv.</summary>
    public struct UIVertex
    {
        public Color color;

        public static UIVertex simpleVert => new UIVertex { color = Color.white };
    }
}

namespace UnityEngine.UI
{
    /// <summary>The vertex list a Graphic fills and mesh effects modify; fill one with AddVert.</summary>
    public class VertexHelper : IDisposable
    {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        public VertexHelper()
        {
        }

        public int currentVertCount => m_Vertices.Count;

        public void Clear()
        {
            m_Vertices.Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = m_Vertices[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            m_Vertices[i] = vertex;
        }

        public void AddVert(UIVertex v)
        {
            m_Vertices.Add(v);
        }

        internal List<UIVertex> ToList()
        {
            return new List<UIVertex>(m_Vertices);
        }

        public void Dispose()
        {
            Clear();
        }
    }

    /// <summary>A component that changes the mesh of the Graphic on its object each time it is built.</summary>
    public abstract class BaseMeshEffect : UIBehaviour
    {
        private Graphic m_Graphic;

        protected Graphic graphic => m_Graphic != null ? m_Graphic : (m_Graphic = GetComponent<Graphic>());

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
