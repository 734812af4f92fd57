using System.Collections.Generic;

/// <summary>
/// The list of asset bundles (AssetList.xlsx.json): each bundle's name, version and key. A
/// bundle's place in the list is its ASSET_TYPE number.
/// </summary>
public class AssetListTable
{
    public List<Node> list = new List<Node>();

    public class Node
    {
        public string assetname;
        public int version;
        public string keystring;
    }
}
