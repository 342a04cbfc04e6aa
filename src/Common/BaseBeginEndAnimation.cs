using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// Базовый аниматор <see cref="MonoBehaviour"/> с 2-мя состояниями появлениея и исчезновения объекта.
    /// </summary>
    [RequireComponent(typeof(Animation))]
	public abstract class BaseBeginEndAnimation : MonoBehaviour
    {
        /// <summary>
        /// Событие окончания анимации
        /// </summary>
        public event Completed Completed;

        /// <summary>
        /// Имя анимации входа
        /// </summary>
        public string BeginAnimationName;

        /// <summary>
        /// Имя анимации выхода
        /// </summary>
        public string EndAnimationName;

        /// <summary>
        /// Loaded lazily by CheckAnimation, so callers must run that check first.
        /// </summary>
        protected Animation _animation;

        /// <summary>
        /// Проверка получения аниматора объекта
        /// </summary>
        protected void CheckAnimation()
        {
            if (_animation == null)
            {
                _animation = GetComponent<Animation>();
            }
        }

        /// <summary>
        /// Вызываеться при завершении анимации
        /// </summary>
        protected virtual void OnCompleted()
        {
            if (Completed != null)
            {
                Completed();
            }
        }

        /// <summary>
        /// Начало анимации появления объекта
        /// </summary>
        public virtual void Begin()
        {
            CheckAnimation();

            _animation.Play(BeginAnimationName);
        }

        /// <summary>
        /// Начало анимации появления объекта с события окончания 
        /// </summary>
        public void BeginCompleted()
        {
            Begin();
            // OnCompleted fires 0.1 seconds after the clip's length. This needs a clip with the
            // BeginAnimationName in the Animation component.
            Invoke("OnCompleted", _animation[BeginAnimationName].length + 0.1f);
        }

        /// <summary>
        /// Быстрое появления объекта 
        /// </summary>
        public virtual void FastBegin()
        {
            throw new System.NotImplementedException("FastBegin");
        }

        /// <summary>
        /// Быстрое появления объекта c событием окончания анимации
        /// </summary>
        public virtual void FastBeginCompleted()
        {
            // Subclasses must override FastBegin, or this throws before OnCompleted.
            FastBegin();
            OnCompleted();
        }

        /// <summary>
        /// Отложенное быстрое появления объекта
        /// </summary>
        public void DeferredFastBegin()
        {
            CheckAnimation();
            // Waits one begin-clip length, for example to let a previous animation finish first.
            Invoke("FastBegin", _animation[BeginAnimationName].length);
        }

        /// <summary>
        /// Отложенное быстрое появления объекта с событием окончания анимации
        /// </summary>
        public void DeferredFastBeginCompleted()
        {
            DeferredFastBegin();
            Invoke("OnCompleted", _animation[BeginAnimationName].length + 0.1f);
        }

        /// <summary>
        /// Отложенное появления объекта
        /// </summary>
        public void DeferredBegin()
        {
            CheckAnimation();
            Invoke("Begin", _animation[BeginAnimationName].length);
        }

        /// <summary>
        /// Отложенное появления объекта с событием окончания анимации
        /// </summary>
        public void DeferredBeginCompleted()
        {
            DeferredBegin();
            // Twice the clip length plus 0.1 seconds covers both the delay and the playback of the
            // begin clip.
            Invoke("OnCompleted", _animation[BeginAnimationName].length * 2 + 0.1f);
        }

        /// <summary>
        /// Начало анимации исчезновения объекта 
        /// </summary>
        public virtual void End()
        {
            CheckAnimation();

            _animation.Play(EndAnimationName);
        }

        /// <summary>
        /// Начало анимации исчезновения объекта с событием окончания анимации
        /// </summary>
        public void EndCompleted()
        {
            End();
            // OnCompleted fires 0.1 seconds after the end clip's length.
            Invoke("OnCompleted", _animation[EndAnimationName].length + 0.1f);
        }

        /// <summary>
        /// Быстрое исчезновения объекта
        /// </summary>
        public virtual void FastEnd()
        {
            throw new System.NotImplementedException("FastEnd");
        }

        /// <summary>
        /// Быстрое исчезновения объекта с событием окончания анимации
        /// </summary>
        public void FastEndCompleted()
        {
            FastEnd();
            OnCompleted();
        }

        /// <summary>
        /// Отложенное быстрое исчезновения объекта
        /// </summary>
        public void DeferredFastEnd()
        {
            CheckAnimation();
            Invoke("FastEnd", _animation[EndAnimationName].length);
        }

        /// <summary>
        /// Отложенное быстрое исчезновения объекта с событием окончания анимации
        /// </summary>
        public void DeferredFastEndCompleted()
        {
            DeferredFastEnd();
            // Timed by the end clip's length used for the delay, plus 0.1 seconds.
            Invoke("OnCompleted", _animation[EndAnimationName].length + 0.1f);
        }

        /// <summary>
        /// Отложенное исчезновения объекта
        /// </summary>
        public void DeferredEnd()
        {
            CheckAnimation();
            Invoke("End", _animation[EndAnimationName].length);
        }

        /// <summary>
        /// Отложенное исчезновения объекта с событием окончания анимации
        /// </summary>
        public void DeferredEndCompleted()
        {
            DeferredEnd();
            // Twice the end clip's length plus 0.1 seconds covers both the delay and the playback
            // of the end clip.
            Invoke("OnCompleted", _animation[EndAnimationName].length * 2 + 0.1f);
        }
	}
}
