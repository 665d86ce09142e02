namespace SystemSettings
{
    /// <summary>
    /// 广播端口类型
    /// </summary>
    enum BroadcastPort
    {
        /// <summary>
        /// 主动通知的发送端口
        /// </summary>
        ActiveSendPort = 6000,

        /// <summary>
        /// 主动通知的接收端口
        /// </summary>
        ActiveReceivePort = 6001,

        /// <summary>
        /// 被动通知的发送端口
        /// </summary>
        PassiveSendPort = 6001,

        /// <summary>
        /// 被动通知的接受端口
        /// </summary>
        PassiveReceivePort = 6000 
    }
}
