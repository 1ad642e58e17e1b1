using System;

namespace DB_Classes
{
    /// <summary>
    /// 起止点表: a muscle's origin (qr, qg, qb) and insertion (zr, zg, zb) mask colours as float text,
    /// its names, the two descriptions and the model (mod_name) it belongs to.
    /// </summary>
    [Serializable]
    public class ydjp_rgb
    {
        public string qr { get; set; }
        public string qg { get; set; }
        public string qb { get; set; }
        public string zr { get; set; }
        public string zg { get; set; }
        public string zb { get; set; }
        public string ch_name { get; set; }
        public string en_name { get; set; }
        public string start_desc { get; set; }
        public string stop_desc { get; set; }
        public string mod_name { get; set; }
    }
}
