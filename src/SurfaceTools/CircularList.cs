using System;
using System.Collections.Generic;
using System.Linq;

namespace SurfaceTools
{
    /// <summary>
    /// Doubly linked ring. First and Last flags mark the head and tail. tail points at the tail,
    /// and cursor serves as a scratch cursor for the walking methods.
    /// </summary>
    class CircularList<T>
    {
        Node<T> first,tail,cursor;
        private int count;


        /// <summary>
        /// Appends in input order and closes the ring back to the head. For A, B, C: first = A,
        /// tail = C, C.Next = A, A.Previous = C, and only C has Last set.
        /// </summary>
        public CircularList(IEnumerable<T> input)
        {
            foreach (var each in input)
            {
                Node<T> new_row = new Node<T>(each);

                if (first == null)
                {
                    first = tail = cursor = new_row;
                    first.First = true;
                    first.Last = true;
                    cursor = first;
                }
                else
                {
                    tail.Next = new_row;
                    new_row.Previous = tail;
                    new_row.Next = first;

                    tail.Last = false;

                    tail = new_row;
                    new_row.Last = true;
                }

                count++;
            }

            // On empty input, first stays null and count is 0. GetHead and TryMoveToHead need a
            // non-empty list. A lone node is its own Next and Previous.
            if (first != null)
            {
                first.Previous = tail;
                tail.Next = first;
            }


        }

        /// <summary>
        /// The head keeps its place and the nodes after it reverse: A, B, C becomes A, C, B, with B
        /// as the new tail.
        /// </summary>
        public void Reverse()
        {
            // A ring of one node reads the same both ways.
            if (first == tail)
                return;
            tail.Last = false;
            cursor = first;

            first.Next = first.Previous;
            first.Previous = null;

            cursor = first.Next;


            // Swaps Next and Previous on each node, walking back until it reaches the node just
            // after the head.
            while (!cursor.Previous.First)
            {
                Node<T> removal = cursor.Previous;
                cursor.Previous = cursor.Next;
                cursor.Next = removal;
                cursor = cursor.Next;
                


            }

               
            first.Previous = cursor;
            cursor.Previous = cursor.Next;
            cursor.Next = first;
            
            tail = cursor;
            tail.Last = true;
            
            cursor = null;

        }


        /// <summary>
        /// Walks from the head up to the node flagged Last, then adds that tail.
        /// </summary>
        public List<T> ToList()
        {
            if (count == 0)
                return new List<T>();

            List<T> children = new List<T>();
            cursor = first;

            while (!cursor.Last)
            {
                children.Add(cursor.Value);
                cursor = cursor.Next;
            }

            children.Add(cursor.Value);

            return children;
        }

        /// <summary>
        /// Rotates the ring so the match becomes the head and its predecessor the tail. The link
        /// order is unchanged: finding B in A, B, C gives B, C, A.
        /// </summary>
        public bool TryMoveToHead(T tofind)
        {
            bool found = false;

            cursor = first;
            do
            {
                if (cursor.Value.Equals(tofind))
                {
                    first.First = false;
                    tail.Last = false;

                    first = cursor;
                    cursor.First = true;
                    // the new tail is previous of first

                    tail = cursor.Previous;
                    tail.Last = true;

                    found = true;
                    break;
                }

                cursor = cursor.Next;
            } while (!cursor.First);



            cursor = null;

            return found;
        }

        /// <summary>
        /// Walks index steps from the head. The index must be non-negative, and an index of count or
        /// more returns false with the default value.
        /// </summary>
        public bool TryGetAt(int index, out T tofind)
        {
            tofind = default(T);
            if (index >= count)
                return false;

            int iter = 0;
            cursor = first;

            while (iter != index)
            {
                ++iter;
                cursor = cursor.Next;
            }

            tofind = cursor.Value;
            cursor = null;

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
