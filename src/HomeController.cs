/*
 * Serves the storefront's home page and its partial views from one database context. Most actions
 * read one table, keep rows whose anhien flag is true, sort them by thutu or by a descending key,
 * cap the count with Take and pass the list to the view as its model. The master page and the
 * index read their page text from the single linh_tinh row with id 27. The child-menu actions take
 * a parent id, place the parent's danhmuccon value in ViewBag and list that parent's visible
 * children.
 */
using TalleRex.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
namespace TalleRex.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// One context per controller instance; every action reads through it, and it is disposed
        /// with the controller.
        /// </summary>
        SHEntities db = new SHEntities();
        public ActionResult MasterPage()
        {
            // Each ViewBag value runs its own query against the same row. First throws
            // InvalidOperationException if no row has id 27, and ToString throws on a null column,
            // so that row and these columns must exist and hold values.
            ViewBag.meta = db.linh_tinh.Where(i => i.id == 27).Select(s => s.noi_dung).First().ToString();
            ViewBag.title = db.linh_tinh.Where(i => i.id == 27).Select(s => s.title).First().ToString();
            ViewBag.description = db.linh_tinh.Where(i => i.id == 27).Select(s => s.description).First().ToString();
            return View();
        }
        public ActionResult Index()
        {
            // Same row as MasterPage, but it reads keywords where MasterPage reads noi_dung.
            ViewBag.title = db.linh_tinh.Where(i => i.id == 27).Select(s => s.title).First().ToString();
            ViewBag.keywords = db.linh_tinh.Where(i => i.id == 27).Select(s => s.keywords).First().ToString();
            ViewBag.description = db.linh_tinh.Where(i => i.id == 27).Select(s => s.description).First().ToString();
            return View();
        }
        public ActionResult Index_HoTro()
        {
            List<camnang> list = db.camnang.Select(s => s).Where(i => i.anhien == true).OrderBy(i => i.thutu).ToList();
            return View(list);
        }
        public ActionResult Index_ChinhSach()
        {
            List<dichvu> list = db.dichvu.Select(s => s).Where(i => i.anhien == true).OrderBy(i => i.thutu).ToList();
            return View(list);
        }
        public ActionResult Index_Banner_Chinh()
        {
            // The kieu value picks which banner slot a slide belongs to; values 1 to 6 feed the
            // six banner actions below. This slot has no Take, so every visible kieu 1 slide is
            // shown.
            List<slideShow> list = db.slideShow.Select(s => s).Where(i => i.anhien == true && i.kieu == 1).OrderBy(i => i.thutu).ToList();
            return View(list);
        }
        public ActionResult Index_Banner_Chinh_Con()
        {
            int n = 2;
            // With five visible kieu 2 slides, Take(2) after OrderBy returns the two with the
            // lowest thutu.
            List<slideShow> list = db.slideShow.Select(s => s).Where(i => i.anhien == true && i.kieu == 2).OrderBy(i => i.thutu).Take(n).ToList();
            return View(list);
        }
        public ActionResult Index_Banner_ThanTrang()
        {
            int n = 2;
            List<slideShow> list = db.slideShow.Select(s => s).Where(i => i.anhien == true && i.kieu == 3).OrderBy(i => i.thutu).Take(n).ToList();
            return View(list);
        }
        public ActionResult Index_Banner_ThanTrang_Duoi()
        {
            int n = 1;
            List<slideShow> list = db.slideShow.Select(s => s).Where(i => i.anhien == true && i.kieu == 4).OrderBy(i => i.thutu).Take(n).ToList();
            return View(list);
        }
        public ActionResult Index_Banner_CotTrai_Tren()
        {
            List<slideShow> list = db.slideShow.Select(s => s).Where(i => i.anhien == true && i.kieu == 5).OrderBy(i => i.thutu).ToList();
            return View(list);
        }
        public ActionResult Index_Banner_CotTrai_Duoi()
        {
            List<slideShow> list = db.slideShow.Select(s => s).Where(i => i.anhien == true && i.kieu == 6).OrderBy(i => i.thutu).ToList();
            return View(list);
        }
        public ActionResult Index_Textbox_TimKiem() 
        {
            List<c1> list = db.c1.Select(s => s).Where(i => i.anhien == true).OrderBy(i => i.thutu).ToList();
            return View(list);
        }
        public ActionResult Index_Textbox_TimKiem_C2(int id_c1)
        {
            // First throws if id_c1 matches no c1 row, so the caller must pass an existing parent
            // id. A parent with no visible children still renders, with an empty list.
            ViewBag.danhmuc = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.danhmuccon).First();
            List<c2> list = db.c2.Select(s => s).Where(i => i.id_c1 == id_c1 && i.anhien == true).OrderBy(i => i.thutu).ToList();
            return View(list);
        }
        public ActionResult Index_TinTuc()
        {
            int n = 12;
            // Unlike the other lists, news has no anhien filter. The newest 12 are taken by
            // descending id, which treats a higher id as more recent.
            List<tinmoi> list = db.tinmoi.Select(s => s).OrderByDescending(i => i.id).Take(n).ToList();
            return View(list);
        }
        public ActionResult Index_SanPhamXemNhieu()
        {
            int n = 6;
            // Ranks visible products by view count (luotxem) and keeps the top six. The order of
            // ties is left to the database.
            List<c4> list = db.c4.Select(s => s).Where(i => i.anhien == true).OrderByDescending(i => i.luotxem).Take(n).ToList();
            return View(list);
        }
        public ActionResult Index_SanPhamGiamGia()
        {
            int n = 32;
            // A product counts here only when both giacu and gia are non-zero. A product with
            // either price at 0 is skipped, and the newest 32 by id_c4 are returned.
            List<c4> list = db.c4.Select(s => s).Where(i => i.anhien == true && i.giacu != 0 && i.gia != 0).OrderByDescending(i => i.id_c4).Take(n).ToList();
            return View(list);
        }
        public ActionResult Index_SanPhamMoi()
        {
            int n = 32;
            // The hienthmucsanpham value decides the list: 1 for this action, 2 for
            // Index_SanPhamNoiBat. Products with any other value appear in neither list.
            List<c4> list = db.c4.Select(s => s).Where(i => i.anhien == true && i.hienthmucsanpham == 1).OrderByDescending(i => i.id_c4).Take(n).ToList();
            return View(list);
        }
        public ActionResult Index_SanPhamNoiBat()
        {
            int n = 32;
            List<c4> list = db.c4.Select(s => s).Where(i => i.anhien == true && i.hienthmucsanpham == 2).OrderByDescending(i => i.id_c4).Take(n).ToList();
            return View(list);
        }
        public ActionResult Index_Menu_Desktop()
        {
            // Runs the same query as Index_Textbox_TimKiem and Index_Menu_Mobile, so the search
            // box and both menus list the same top-level categories.
            List<c1> list = db.c1.Select(s => s).Where(i => i.anhien == true).OrderBy(i => i.thutu).ToList();
            return View(list);
        }
        public ActionResult Index_Menu_Desktop_C2(int id_c1)
        {
            ViewBag.danhmuc = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.danhmuccon).First();
            List<c2> list = db.c2.Select(s => s).Where(i => i.id_c1 == id_c1 && i.anhien == true).OrderBy(i => i.thutu).ToList();
            return View(list);
        }
        public ActionResult Index_Menu_Desktop_C3(int id_c2)
        {
            // The second menu level repeats the first level's pattern one step down. It reads
            // danhmuccon from c2 and lists visible c3 rows under id_c2, and it throws the same way
            // if id_c2 is missing.
            ViewBag.danhmuc = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.danhmuccon).First();
            List<c3> list = db.c3.Select(s => s).Where(i => i.id_c2 == id_c2 && i.anhien == true).OrderBy(i => i.thutu).ToList();
            return View(list);
        }
        public ActionResult Index_Menu_Mobile()
        {
            List<c1> list = db.c1.Select(s => s).Where(i => i.anhien == true).OrderBy(i => i.thutu).ToList();
            return View(list);
        }
        public ActionResult Index_Menu_Mobile_C2(int id_c1)
        {
            ViewBag.danhmuc = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.danhmuccon).First();
            List<c2> list = db.c2.Select(s => s).Where(i => i.id_c1 == id_c1 && i.anhien == true).OrderBy(i => i.thutu).ToList();
            return View(list);
        }
        public ActionResult Index_Menu_Mobile_C3(int id_c2)
        {
            ViewBag.danhmuc = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.danhmuccon).First();
            List<c3> list = db.c3.Select(s => s).Where(i => i.id_c2 == id_c2 && i.anhien == true).OrderBy(i => i.thutu).ToList();
            return View(list);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only on an explicit dispose is the context released; a finalizer call (disposing
                // false) leaves managed objects alone. Base disposal still runs in both cases.
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
