/*
 * Collects the KillHandler components under this object in Awake, keyed by concrete type so that
 * only one handler per type is kept. Each registered character's death is forwarded to all of
 * them.
 */
using System;
using System.Collections.Generic;
using ZombieShooterXXL.AI.Characters.GenericCharacter;
using ZombieShooterXXL.Props;
using ZombieShooterXXL.Tools;

namespace ZombieShooterXXL.Management.Killing {

    public class KillHandlerRegistry : Singleton<KillHandlerRegistry> {

        Dictionary<Type, KillHandler> handlers;

        protected override void Awake() {
            base.Awake();
            KillHandler[] handlerArray = GetComponentsInChildren<KillHandler>();
            handlers = new Dictionary<Type, KillHandler>();
            foreach (KillHandler handler in handlerArray) {
                handlers[handler.GetType()] = handler;
            }
        }

        public void RegisterEntity(Character character) {
            character.OnDeath += OnKill;
        }

        public void OnKill(Entity entity) {
            Character character = (Character)entity;
            foreach (KillHandler handler in handlers.Values) {
                handler.OnKill(character);
            }
        }

        public T GetHandler<T>() where T : KillHandler {
            // Asking for a type that has no handler throws KeyNotFoundException from the indexer
            // instead of returning null.
            KillHandler handler = handlers[typeof(T)];
            return (handler != null) ? (T)handler : null;
        }
    }
}
