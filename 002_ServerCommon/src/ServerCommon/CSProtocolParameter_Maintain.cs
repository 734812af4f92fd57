/*
 * Handles the service status check: the client sends its version, market, server id and device
 * details. The result returns a global maintenance flag and info, plus a list of per-server
 * maintenance windows.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon
{
    //서버효용판단요청 수신
    public class CheckServiceStatusRequestParameter
    {
        public string version;
        public int mkt;
        public int serverid;
        public string langCode = "kor";
        public string country = "KR";

        public string phoneModel = string.Empty;
        public string macaddress = string.Empty;
        public string osname = string.Empty;
        public string osver = string.Empty;
    }

    //서버효용판단요청 전송(결과값)
    public class CheckServiceStatusResultParameter
    {
        public class ServerNode
        {
            public int serverid;
            public string servername;
            public bool bMaintain;

            public DateTime maintain_startTime;
            public DateTime maintain_endTime;

            public int Maintain_RemainTimeSec
            {
                get
                {
                    // Both times are converted to UTC before subtracting. For example, an end time
                    // ten minutes ahead yields 600, and an end time already past yields a negative
                    // number.
                    return (int)(this.maintain_endTime.ToUniversalTime() - DateTime.Now.ToUniversalTime()).TotalSeconds;
                }
            }
        }

        public bool bAllMaintain;
        public ServerNode AllMaintainInfo = new ServerNode();

        // 점검 상태 확인 결과 리스트 전송 ( 현재 하나 만 써야하는 데 리스트 형태 )
        public List<ServerNode> serverList = new List<ServerNode>();
    }
}
