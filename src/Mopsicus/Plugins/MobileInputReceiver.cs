using UnityEngine;


namespace Mopsicus.Plugins
{
    /// <summary>
    /// Class to alert dialog input
    /// Класс для инпута в алерт
    /// </summary>
    public abstract class MobileInputReceiver : MonoBehaviour
    {
        /// <summary>
        /// Id of receiver
        /// Id получателя
        /// </summary>
        private int _id;

        /// <summary>
        /// Send data
        /// Отправка данных
        /// </summary>
        /// <param name="data">Data to send</param>
        public abstract void Send(NiceJson.JsonObject data);

        /// <summary>
        /// Hide and destroy input
        /// Скрытие и удаление инпута
        /// </summary>
        public abstract void Hide();
        
        #region UNITY

        /// <summary>
        /// Register
        /// </summary>
        protected virtual void Start()
        {
            _id = MobileInput.Register(this);
        }

        /// <summary>
        /// Destroy
        /// </summary>
        protected virtual void OnDestroy()
        {
            MobileInput.RemoveReceiver(_id);
        }
        #endregion

        /// <summary> 
        /// Execute 
        /// </summary> 
        /// <param name="data">Data to send</param> 
        protected void Execute(NiceJson.JsonObject data)
        {
            MobileInput.Execute(_id, data);
        }
    }
}
