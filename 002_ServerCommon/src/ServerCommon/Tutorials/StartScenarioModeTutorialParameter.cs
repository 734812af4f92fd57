/*
 * Holds the request and result parameters for starting the scenario mode tutorial; the request's
 * tutorial index defaults to 3.
 */
using ServerCommon.DataTables;


namespace ServerCommon.Tutorials {
    //*Tutorial*
    public class StartScenarioModeTutorialRequestParameter : ClientProtocolGenenal {
        public int tuto_idx = 3;
    }
    //*Tutorial*
    public class StartScenarioModeTutorialResultParameter
    {
        public TutorialStatusDesc updateinfo = new TutorialStatusDesc();
    }
}
