/*
 * Maps the shop's SQLite tables onto Entity Framework 6 entity classes through one DbContext. Each
 * class's properties must match its table's columns name for name, because EF neither creates nor
 * checks the tables. Categories form a three-level tree that is joined only by nullable id
 * columns. A product (c4) carries a nullable id for each level it sits under, and an order is one
 * khachhang row plus donhang lines that share its id_donhang. No navigation properties are
 * declared, so related rows are found only by matching these id columns.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace TalleRex.Models
{
    /// <summary>
    /// The shop's database (SQLite, App_Data/TalleRex.db), made from App_Data/schema.sql: Entity Framework
    /// creates no tables here, and each table is named like its class.
    /// </summary>
    public class SHEntities : DbContext
    {
        /// <summary>
        /// Runs once, before the first SHEntities is made. A null initializer tells EF to leave the
        /// database as it is, so a column the schema lacks shows up as a query error at run time
        /// rather than at start.
        /// </summary>
        static SHEntities()
        {
            Database.SetInitializer<SHEntities>(null);
        }
        /// <summary>
        /// Reads the connection string named SHEntities from the application's configuration; EF
        /// throws when no such entry exists.
        /// </summary>
        public SHEntities() : base("name=SHEntities") { }
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without this, EF would look for tables such as c1s or khachhangs instead of c1 and
            // khachhang.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }
        public DbSet<c1> c1 { get; set; }
        public DbSet<c2> c2 { get; set; }
        public DbSet<c3> c3 { get; set; }
        public DbSet<c4> c4 { get; set; }
        public DbSet<slideShow> slideShow { get; set; }
        public DbSet<linh_tinh> linh_tinh { get; set; }
        public DbSet<camnang> camnang { get; set; }
        public DbSet<dichvu> dichvu { get; set; }
        public DbSet<tinmoi> tinmoi { get; set; }
        public DbSet<khachhang> khachhang { get; set; }
        public DbSet<donhang> donhang { get; set; }
    }
    // Category, level 1.
    public class c1
    {
        /// <summary>
        /// EF's key convention only picks a property called Id or c1Id, so id_c1 needs [Key]; the
        /// same holds for id_c2, id_c3 and id_c4.
        /// </summary>
        [Key]
        public int id_c1 { get; set; }
        public string ten { get; set; }
        public int? thutu { get; set; }
        public bool? anhien { get; set; }
        public string title { get; set; }
        public string descriptions { get; set; }
        public string keywords { get; set; }
        /// <summary>
        /// The admin pages store a URL slug ending in .html here: a category named "Áo Nam" is
        /// saved as "ao-nam.html", and the menus link to "/" plus this value.
        /// </summary>
        public string Link { get; set; }
        /// <summary>
        /// When false, the menus show none of this category's children: in the layout test "Phụ
        /// kiện" has danhmuccon false, and its child "Mũ" never appears.
        /// </summary>
        public bool? danhmuccon { get; set; }
        public string mota { get; set; }
    }
    // Category, level 2, under a c1.
    public class c2
    {
        [Key]
        public int id_c2 { get; set; }
        /// <summary>
        /// Parent link; nothing in the model checks that a c1 with this id exists.
        /// </summary>
        public int? id_c1 { get; set; }
        public string ten { get; set; }
        public int? thutu { get; set; }
        public bool? anhien { get; set; }
        public string title { get; set; }
        public string descriptions { get; set; }
        public string keywords { get; set; }
        public string Link { get; set; }
        /// <summary>
        /// Same rule as c1.danhmuccon one level down: a c2 with false hides its c3 children from
        /// the menus.
        /// </summary>
        public bool? danhmuccon { get; set; }
        public string mota { get; set; }
    }
    // Category, level 3, under a c2.
    public class c3
    {
        [Key]
        public int id_c3 { get; set; }
        /// <summary>
        /// Both ancestor ids are stored, so a c3 can be matched by its c1 without going through c2.
        /// </summary>
        public int? id_c1 { get; set; }
        public int? id_c2 { get; set; }
        public string ten { get; set; }
        public int? thutu { get; set; }
        public bool? anhien { get; set; }
        public string title { get; set; }
        public string descriptions { get; set; }
        public string keywords { get; set; }
        public string Link { get; set; }
        public string mota { get; set; }
    }
    // Product, under a category of any level.
    public class c4
    {
        [Key]
        public int id_c4 { get; set; }
        /// <summary>
        /// Each level's id is set on its own: a product may carry only id_c1, or id_c1 and id_c2. A
        /// category search matches on the id of the chosen level.
        /// </summary>
        public int? id_c1 { get; set; }
        public int? id_c2 { get; set; }
        public int? id_c3 { get; set; }
        public string ten { get; set; }
        /// <summary>
        /// SQLite keeps this as REAL, so 250000 reads back as "250000.0" when turned into text.
        /// </summary>
        public double? gia { get; set; }
        /// <summary>
        /// When set, the storefront shows it struck through before gia, as "&lt;s&gt;200000
        /// đ&lt;/s&gt;" followed by "150000 đ".
        /// </summary>
        public double? giacu { get; set; }
        public int? thutu { get; set; }
        /// <summary>
        /// False keeps the product off the home page even when it is flagged for one of its lists.
        /// </summary>
        public bool? anhien { get; set; }
        public string title { get; set; }
        public string descriptions { get; set; }
        public string keywords { get; set; }
        /// <summary>
        /// 1 puts the product on the home page's new-products list and 2 on the featured list, as
        /// the storefront tests check.
        /// </summary>
        public int? hienthmucsanpham { get; set; }
        public int? tinhtrang_hetconhang { get; set; }
        public string masp { get; set; }
        public string Link { get; set; }
        /// <summary>
        /// Orders the home page's most-viewed list; the storefront test sets 1000000 so that its
        /// product leads.
        /// </summary>
        public int? luotxem { get; set; }
        /// <summary>
        /// File name under image/. An upload is saved as the slugged name, a hyphen, eight word
        /// characters and the uploaded extension. It stays null when the upload's extension is not
        /// an image type.
        /// </summary>
        public string image_nho { get; set; }
        public string image_lon { get; set; }
        public string mota { get; set; }
        public string noidung { get; set; }
        public int? votes { get; set; }
        public double? data_rateit_value { get; set; }
    }
    public class slideShow
    {
        public int id { get; set; }
        public string images { get; set; }
        public string link { get; set; }
        /// <summary>
        /// The storefront test adds one banner for each kieu from 1 to 6 and expects all six on the
        /// home page.
        /// </summary>
        public int? kieu { get; set; }
        public int? thutu { get; set; }
        public bool? anhien { get; set; }
    }
    // Site settings; row 27 holds the storefront's title, description, keywords and meta tags (noi_dung).
    public class linh_tinh
    {
        public int id { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string keywords { get; set; }
        public string noi_dung { get; set; }
    }
    // Support pages.
    public class camnang
    {
        public int id { get; set; }
        public string ten { get; set; }
        public string noidung { get; set; }
        public int? thutu { get; set; }
        public bool? anhien { get; set; }
    }
    // Policy pages.
    public class dichvu
    {
        public int id { get; set; }
        public string ten { get; set; }
        public string noidung { get; set; }
        public int? thutu { get; set; }
        public bool? anhien { get; set; }
    }
    // News.
    public class tinmoi
    {
        public int id { get; set; }
        public string ten { get; set; }
        public string images { get; set; }
        public string noidung { get; set; }
    }
    // The customer of an order.
    public class khachhang
    {
        public int id { get; set; }
        /// <summary>
        /// Shared with the donhang lines of the same order. Each order gets its own value, even
        /// when two carts are sent in the same second.
        /// </summary>
        public int? id_donhang { get; set; }
        public string ten_khach_hang { get; set; }
        public string dien_thoai { get; set; }
        public string dia_chi { get; set; }
        public string email { get; set; }
        public string yeu_cau { get; set; }
        /// <summary>
        /// The total is computed from catalogue prices, not the one the cart sent: 2 × 150000 + 1 ×
        /// 150000 = 450000, where the cart claimed 390000.
        /// </summary>
        public double? tonggiatridonhang { get; set; }
        public string hinhthucthanhtoan { get; set; }
        public string hinhthucvanchuyen { get; set; }
        public string thoi_gian_dat_hang_giao_hang { get; set; }
        public string tinh_trang_don_hang { get; set; }
    }
    // One line of an order.
    public class donhang
    {
        public int id { get; set; }
        public int? id_donhang { get; set; }
        public string ten { get; set; }
        public string images { get; set; }
        public int? soluong { get; set; }
        public string size { get; set; }
        /// <summary>
        /// Whole numbers here, unlike c4.gia. tonggia is soluong times gia, so 2 shirts at 150000
        /// give 300000.
        /// </summary>
        public int? gia { get; set; }
        public int? tonggia { get; set; }
    }
}
