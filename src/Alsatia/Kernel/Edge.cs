using System;

namespace Alsatia.Kernel
{
    /// <summary>
    /// 边类
    /// </summary>
    [Serializable]
    public class Edge
    {
        //构造函数
        public Edge(int startVertex,int endVertex)
        {
            this.StartVertex = startVertex; this.EndVertex = endVertex;
        }
        /// <summary>
        /// 访问器(两个顶点索引)
        /// </summary>
        /// <returns></returns>
        public int[] ToArray()
        {
            // Returns a new array on every call, so changing it leaves the edge untouched.
            int[] indexs=new int[2];
            indexs[0]=this.StartVertex;
            indexs[1]=this.EndVertex;
            return indexs;
        }
        //公开顶点
        public int StartVertex;
        /// <summary>
        /// Public fields, so renumbering such as Edges.OnVertexRemoved changes them in place.
        /// </summary>
        public int EndVertex;

        public int I
        {
            get { return StartVertex; }
            set { StartVertex = value; }
        }

        public int J
        {
            get { return EndVertex; }
            set { EndVertex = value; }
        }
    }
}
