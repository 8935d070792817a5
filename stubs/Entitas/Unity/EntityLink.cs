// Stand-in for Entitas.Unity's EntityLink and GameObject.Link/Unlink: ties a view's GameObject to an
// entity, retaining the entity while linked and releasing it on Unlink.
using UnityEngine;

namespace Entitas.Unity {

    /// <summary>
    /// Unlike Entitas's EntityLink, this stub has no OnDestroy check: a GameObject destroyed while
    /// linked logs no warning, and its entity stays retained.
    /// </summary>
    public class EntityLink : MonoBehaviour {

        IEntity _entity;
        IContext _context;

        public void Link(IEntity entity, IContext context) {
            if (_entity != null) {
                throw new EntitasException("EntityLink on " + gameObject.name + " is already linked to " + _entity + "!",
                    "Unlink it first.");
            }
            _entity = entity;
            _context = context;
            entity.Retain(this);
        }

        public void Unlink() {
            if (_entity == null) {
                throw new EntitasException("EntityLink on " + gameObject.name + " is not linked!",
                    "Link it first.");
            }
            _entity.Release(this);
            _entity = null;
            _context = null;
        }

        public override string ToString() {
            return "EntityLink(" + _entity + " of " + _context + ")";
        }
    }

    public static class EntityLinkExtension {

        public static EntityLink Link(this GameObject gameObject, IEntity entity, IContext context) {
            var link = gameObject.GetComponent<EntityLink>();
            if (link == null) {
                link = gameObject.AddComponent<EntityLink>();
            }
            link.Link(entity, context);
            return link;
        }

        public static void Unlink(this GameObject gameObject) {
            gameObject.GetComponent<EntityLink>().Unlink();
        }
    }
}
