/*
 * Event data for a heartbeat timeout that holds the timed-out user as the generic type I, assigned
 * once in the constructor and read-only afterwards.
 */
namespace PeldaRo.Net.EventArgs
{
    /// <summary>
    /// 用户心跳超时的事件参数
    /// </summary>
    public class UserHreatTimeoutEventArgs<I> : System.EventArgs
    {
        private I _timeoutuser;

        public I TimeoutUser
        {
            get
            {
                return _timeoutuser;
            }
        }

        public UserHreatTimeoutEventArgs(I TimeoutUser)
        {
            this._timeoutuser = TimeoutUser;
        }
    }
}
