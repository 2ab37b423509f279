/*
 * Serves a set of MVC pages from one SHEntities context that every action shares and that Dispose
 * releases. The static pages only set a page title read from the linh_tinh row with id 27. Search
 * redirects on dm_id to Search_All, Search_C1 or Search_C2. Each of those turns hyphens back into
 * spaces, splits the text into keywords and lists the c4 rows whose ten contains any of them, 36
 * per page. The news, help and policy actions list tinmoi, camnang or dichvu rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using TalleRex.Models;
using PagedList;

namespace TalleRex.Controllers
{
    public class OtherController : Controller
    {
        SHEntities db = new SHEntities();
        public ActionResult Error_404()
        {
            return View();
        }
        public ActionResult LienHe()
        {
            // First throws if no linh_tinh row with id 27 exists, so the page fails rather than
            // showing without a title.
            ViewBag.title_home = db.linh_tinh.Where(i => i.id == 27).Select(s => s.title).First().ToString();
            return View();
        }
        public ActionResult ChinhSach()
        {
            ViewBag.title_home = db.linh_tinh.Where(i => i.id == 27).Select(s => s.title).First().ToString();
            return View();
        }
        public ActionResult HoTro()
        {
            ViewBag.title_home = db.linh_tinh.Where(i => i.id == 27).Select(s => s.title).First().ToString();
            return View();
        }
        [HttpGet]
        public ActionResult Search(string search, string dm_id)
        {
            // An empty search box arrives as null.
            search = search ?? "";
            if (dm_id == "0")
            {
                // Spaces become hyphens for the route value, and Search_All turns them back; a
                // keyword that already holds a hyphen gets split in two there.
                return RedirectToAction("Search_All", new { search = search.Replace(" ", "-") });
            }
            else
            {
                string kiemtra_c1 = "c1";
                // Any dm_id other than "0" that holds "c1" anywhere goes to Search_C1, and
                // everything else is read as a c2 id.
                if (dm_id.Contains(kiemtra_c1))
                {
                    // Remove(0, 3) drops the first three characters, so "c1-12" yields 12.
                    // Convert.ToInt32 throws if what remains is not a number.
                    int id_c1 = Convert.ToInt32(dm_id.Remove(0, 3));
                    // ViewBag does not survive the redirect, so this name is used only to build
                    // the route value. First throws if the id is unknown.
                    ViewBag.ten = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();
                    return RedirectToAction("Search_C1", new { search = search.Replace(" ", "-"), id_c1 = id_c1, ten = ViewBag.ten.Replace(" ", "-") });
                }
                else
                {
                    int id_c2 = Convert.ToInt32(dm_id.Remove(0, 3));
                    ViewBag.ten = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.ten).First().ToString();
                    return RedirectToAction("Search_C2", new { search = search.Replace(" ", "-"), id_c2 = id_c2, ten = ViewBag.ten.Replace(" ", "-") });
                }
            }
        }
        public ActionResult Search_All(string search, int? page)
        {
            string replaceSearch = (search ?? "").Replace("-", " ");
            // "ao  so-mi" becomes "ao  so mi" and then ["ao", "so", "mi"], with the doubled space
            // dropped. An empty search gives no keywords, so Any is false and nothing matches.
            string[] keywords_tachchuoi = replaceSearch.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            // Every match is loaded into memory before paging.
            var ds_sanpham = (from data in db.c4
                              where keywords_tachchuoi.Any(x => data.ten.Contains(x))
                              select data).ToList();
            // A missing page means page 1.
            return View(ds_sanpham.ToPagedList(page ?? 1, 36));
        }
        public ActionResult Search_C1(string search, int id_c1, int? page)
        {
            string replaceSearch = (search ?? "").Replace("-", " ");
            string[] keywords = replaceSearch.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            // The keyword filter and the c1 filter must both hold.
            var ds_sanpham = (from data in db.c4
                              where keywords.Any(x => data.ten.Contains(x))
                              where data.id_c1 == id_c1
                              select data).ToList();
            return View(ds_sanpham.ToPagedList(page ?? 1, 36));
        }
        public ActionResult Search_C2(string search, int id_c2, int? page)
        {
            string replaceSearch = (search ?? "").Replace("-", " ");
            string[] keywords = replaceSearch.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            // The keyword filter and the c2 filter must both hold.
            var ds_sanpham = (from data in db.c4
                              where keywords.Any(x => data.ten.Contains(x))
                              where data.id_c2 == id_c2
                              select data).ToList();
            return View(ds_sanpham.ToPagedList(page ?? 1, 36));
        }
        public ActionResult TinTuc(int? page)
        {
            ViewBag.title_home = db.linh_tinh.Where(i => i.id == 27).Select(s => s.title).First().ToString();
            // Counts every tinmoi row, not just the current page.
            ViewBag.dem_sp = db.tinmoi.Select(s => s.id).Count();
            // Highest id first.
            var tintuc = db.tinmoi.Select(s => s).OrderByDescending(i=>i.id).ToList();
            return View(tintuc.ToPagedList(page ?? 1, 36));
        }
        public ActionResult TinTucChiTiet(int id)
        {
            // Yields one row or an empty list, so the view must handle an unknown id.
            var tintuc = db.tinmoi.Select(s => s).Where(i => i.id == id).ToList();
            return View(tintuc);
        }
        public ActionResult TinTucKhac(int id)
        {
            // Every other news row except the one being read, highest id first.
            var tintuc = db.tinmoi.Select(s => s).Where(i => i.id != id).OrderByDescending(i => i.id).ToList();
            return View(tintuc);
        }
        public ActionResult HoTroChiTiet(int id)
        {
            // Empty when the id is unknown.
            var hotro = db.camnang.Select(s => s).Where(i => i.id == id).ToList();
            return View(hotro);
        }
        public ActionResult ChinhSachChiTiet(int id)
        {
            // Empty when the id is unknown.
            var chinhsach = db.dichvu.Select(s => s).Where(i => i.id == id).ToList();
            return View(chinhsach);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The shared context is released only when disposing is true.
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
