/*
 * Plain data row for one tower floor: its category and floor, map and image names, six monster ids
 * and camera values.
 */
namespace ServerCommon.DataTables {
    public class GuildTowerList {
        public int	twcate;
        public int	twfloor;
        public int	bBoss;
        public string	fcr_type;
        public int	fcr_v1;
        public int	fcr_v2;
        public int	maxDoor;
        public string	mapresname;
        public int	monster1;
        public int	monster2;
        public int	monster3;
        public int	monster4;
        public int	monster5;
        public int	monster6;
        /// <summary>
        /// The camera values come as two sets of three floats, told apart by the M and A suffixes.
        /// </summary>
        public float	cameraDistanceM;
        public float	cameraHM;
        public float	cameraVM;
        public float	cameraDistanceA;
        public float	cameraHA;
        public float	cameraVA;
        public string	imageFileName;
    }
}
