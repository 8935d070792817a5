// Stand-in for Entitas.CodeGeneration.Attributes: the markers the game's components and Contexts carry.
// Nothing generates code here; Contexts finds [PostConstructor] methods by reflection.
using System;

namespace Entitas.CodeGeneration.Attributes {

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct)]
    public class ContextAttribute : Attribute {

        /// <summary>
        /// This stub drops the context name. Entitas's ContextAttribute keeps it in a field for its
        /// code generator.
        /// </summary>
        public ContextAttribute(string contextName) {
        }
    }

    public enum EventTarget {
        Any,
        Self
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class EventAttribute : Attribute {

        public EventAttribute(EventTarget eventTarget) {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class UniqueAttribute : Attribute {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class PrimaryEntityIndexAttribute : Attribute {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class EntityIndexAttribute : Attribute {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class DontGenerateAttribute : Attribute {

        public DontGenerateAttribute(bool generateIndex = true) {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class PostConstructorAttribute : Attribute {
    }
}
