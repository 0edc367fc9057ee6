/*
 * One furniture group of a home scene: id is the furniture (variant) shown, groupId the group,
 * isEnd whether the task that places it is done; _furnitures is the spot's FurnitureInstance that
 * holds the candidate objects.
 */
namespace IxneLix.SceneResLoad
{
    public class Furniture : ActorBase
    {
        public int groupId;
        public bool isEnd;
        public FurnitureInstance _furnitures;

        public override void OnCreate(int triggerId)
        {
            groupId = triggerId;
            _furnitures = GetComponent<FurnitureInstance>();
            if (_furnitures == null)
            {
                _furnitures = gameObject.AddComponent<FurnitureInstance>();
            }
        }

        public override void OnFire()
        {
            base.OnFire();
            // A shown furniture takes presses (FurnitureInstance: a long press on a done task's furniture opens its choice).
            _furnitures.CanInteractive = true;
            if (id > 0)
            {
                _furnitures.SetFurnitureVisible(id, true);
            }
        }

        public void OnEndTask()
        {
            isEnd = true;
        }
    }
}
