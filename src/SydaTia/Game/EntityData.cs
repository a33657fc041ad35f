/*
 * Holds the controller passed to its constructor for subclasses to use.
 */
namespace SydaTia.Game
{
    public class EntityData
    {
        protected EntityController m_Controller;

        public EntityData(EntityController controller)
        {
            m_Controller = controller;
        }
    } 
}
