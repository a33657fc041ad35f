/*
 * Runs a chain of ExecuteNode steps that a subclass queues through Append inside
 * InitExecuteContainer, which OnComAwake calls once. Each Update dequeues the next node, calls its
 * OnBegin once and then OnExecute. It keeps going in the same frame whenever a node reports
 * isFinish, so only a node that is still unfinished ends a frame's work.
 */
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// A module that runs its ExecuteNodes one after another, in the order they were appended,
    /// one step per frame. isFinish is set once the last node has finished.
    /// </summary>
    public abstract class AbstractStartProcess : AbstractModule
    {
        private Queue<ExecuteNode> m_NodeQueue = new Queue<ExecuteNode>();
        private ExecuteNode m_CurrentNode;

        public bool isFinish { get; private set; }

        protected override void OnComAwake()
        {
            InitExecuteContainer();
        }

        protected abstract void InitExecuteContainer();

        protected void Append(ExecuteNode node)
        {
            m_NodeQueue.Enqueue(node);
        }

        private void Update()
        {
            // isFinish is only ever set to true, so nodes appended after the queue has drained are
            // never run.
            while (!isFinish)
            {
                if (m_CurrentNode == null)
                {
                    if (m_NodeQueue.Count == 0)
                    {
                        isFinish = true;
                        Log.i("StartProcess finished");
                        return;
                    }
                    m_CurrentNode = m_NodeQueue.Dequeue();
                    Log.i("StartProcess begin node: " + m_CurrentNode.GetType().Name);
                    m_CurrentNode.OnBegin();
                }

                // A node that OnBegin has already finished never gets OnExecute.
                if (!m_CurrentNode.isFinish)
                {
                    m_CurrentNode.OnExecute();
                }

                if (!m_CurrentNode.isFinish)
                {
                    return;
                }
                Log.i("StartProcess node finished: " + m_CurrentNode.GetType().Name);
                m_CurrentNode = null;
            }
        }
    }
}
