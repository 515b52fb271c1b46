using System;
using System.Collections.Generic;
using System.Linq;

namespace SurfaceTools
{
    /// <summary>
    /// Doubly linked ring. First and Last flags mark the head and tail. current points at the tail,
    /// and last serves as a scratch cursor for the walking methods.
    /// </summary>
    class CircularList<T>
    {
        Node<T> first,current,last;
        private int cnt;


        /// <summary>
        /// Appends in input order and closes the ring back to the head. For A, B, C: first = A,
        /// current = C, C.Next = A, A.Previous = C, and only C has Last set.
        /// </summary>
        public CircularList(IEnumerable<T> input)
        {
            foreach (var each in input)
            {
                Node<T> new_row = new Node<T>(each);

                if (first == null)
                {
                    first = current = last = new_row;
                    first.First = true;
                    first.Last = true;
                    last = first;
                }
                else
                {
                    current.Next = new_row;
                    new_row.Previous = current;
                    new_row.Next = first;

                    current.Last = false;

                    current = new_row;
                    new_row.Last = true;
                }

                cnt++;
            }

            // On empty input, first stays null and cnt is 0. Reverse, GetHead and TryMoveToHead
            // need a non-empty list.
            if (first != null)
                first.Previous = current;


        }

        /// <summary>
        /// The head keeps its place and the nodes after it reverse: A, B, C becomes A, C, B, with B
        /// as the new tail.
        /// </summary>
        public void Reverse()
        {
            current.Last = false;
            last = first;

            first.Next = first.Previous;
            first.Previous = null;

            last = first.Next;


            // Swaps Next and Previous on each node, walking back until it reaches the node just
            // after the head.
            while (!last.Previous.First)
            {
                Node<T> removal = last.Previous;
                last.Previous = last.Next;
                last.Next = removal;
                last = last.Next;
                


            }

               
            first.Previous = last;
            last.Previous = last.Next;
            last.Next = first;
            
            current = last;
            current.Last = true;
            
            last = null;

        }


        /// <summary>
        /// Walks from the head up to the node flagged Last, then adds that tail.
        /// </summary>
        public List<T> ToList()
        {
            if (cnt == 0)
                return new List<T>();

            List<T> children = new List<T>();
            last = first;

            do
            {
                children.Add(last.Value);
                last = last.Next;
            } while(!last.Last);

            children.Add(last.Value);

            return children;
        }

        /// <summary>
        /// Rotates the ring so the match becomes the head and its predecessor the tail. The link
        /// order is unchanged: finding B in A, B, C gives B, C, A.
        /// </summary>
        public bool TryMoveToHead(T tofind)
        {
            bool succ = false;

            last = first;
            while (!last.Last)
            {
                if (last.Value.Equals(tofind))
                {
                    first.First = false;
                    current.Last = false;

                    first = last;
                    last.First = true;
                    // the new current is previous of first

                    current = last.Previous;
                    current.Last = true;

                    succ = true;
                    break;
                }

                last = last.Next;
            }



            last = null;

            return succ;
        }

        /// <summary>
        /// Walks index steps from the head. The index must be non-negative, and an index of cnt or
        /// more returns false with the default value.
        /// </summary>
        public bool TryGetAt(int index, out T tofind)
        {
            tofind = default(T);
            if (index >= cnt)
                return false;

            int iter = 0;
            last = first;

            while (iter != index)
            {
                ++iter;
                last = last.Next;
            }

            tofind = last.Value;
            last = null;

            return true;
        }

        public T GetHead()
        {
            return first.Value;
        }

        /// <summary>
        ///  Node with class <TNode>
        /// </summary>
        internal class Node<TNode>
        {
            private readonly TNode data;
            private bool first;
            private bool last;
            private Node<TNode> next;
            private Node<TNode> previous;

            public Node(TNode Dt)
            {
                this.data = Dt;
                this.First = false;
                this.Last = false;
                this.Next = null;
                this.Previous = null;
            }

            public TNode Value
            {
                get { return data; }
            }

            public bool First
            {
                get { return first; }
                set { first = value; }
            }
            public bool Last
            {
                get { return last; }
                set { last = value; }
            }
            public Node<TNode> Next
            {
                get { return next; }
                set { next = value; }
            }
            public Node<TNode> Previous
            {
                get { return previous; }
                set { previous = value; }
            }
        }

    }
}
