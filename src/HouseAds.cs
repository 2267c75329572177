/*
 * House ad settings: an enabled flag and a list of banners, each holding a banner string and a
 * url.
 */
using System.Collections.Generic;

public class HouseAds
{
    public bool enabled;
    public List<Banner> banners = new List<Banner>();
}

public class Banner
{
    public string banner;
    public string url;
}
