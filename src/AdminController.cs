/*
 * Serves the admin pages for a site whose content is a three-level category tree (c1, c2, c3) with
 * products (c4) hung under any level, plus a slide list. Each level repeats one cycle: a list
 * action, a GET form that puts ancestor ids and names into ViewBag for the view, a POST that
 * builds the entity partly from model binding and partly by hand from Request.Form, and a delete
 * POST that redirects back to the parent's list. Every action shares one Entity Framework context
 * held in a field, which Dispose releases.
 */
using PagedList;
using TalleRex.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;

namespace TalleRex.Controllers
{
    /// <summary>
    /// Actions are grouped by level. List actions pass entity lists, or paged lists, as the view
    /// model. Form actions pass ancestor ids, as strings, and names through ViewBag, so views for
    /// deeper levels depend on more ViewBag entries.
    /// </summary>
    public class AdminController : Controller
    {
        // GET: Admin
        SHEntities db = new SHEntities();
        #region hệ thống

        /// <summary>
        /// The four actions in this region render their views with no model and touch no data.
        /// </summary>
        public ActionResult MasterPage()
        {


            return View();
        }
        public ActionResult Index()
        {


            return View();
        }
        public ActionResult Sidebar()
        {
            return View();
        }
        public ActionResult Login()
        {
            return View();
        }

        #endregion

        #region Slide side
        public ActionResult Banner()
        {

            // Slides are listed with the highest kieu first. Select(s => s) is an identity
            // projection, so the query is just the whole ordered table, fetched at once with
            // ToList.
            List<slideShow> lstSliderShow = db.slideShow.Select(s => s).OrderByDescending(i => i.kieu).ToList();

            return View(lstSliderShow);
        }
        /// <summary>
        /// Banner_Them, Banner_Sua and Banner_Xoa only render their views; none of them reads or
        /// writes slideShow rows.
        /// </summary>
        public ActionResult Banner_Them()
        {

            return View();
        }
        public ActionResult Banner_Sua()
        {
            return View();
        }
        public ActionResult Banner_Xoa()
        {
            return View();
        }
        #endregion

        #region menu cấp 1 

        public ActionResult C1()
        {

            // Top-level categories come back in ascending thutu, so a lower number shows first.
            // Rows with equal thutu keep whatever order the database returns.
            List<c1> lstCategory = db.c1.Select(s => s).OrderBy(i => i.thutu).ToList();

            return View(lstCategory);
        }
        /// <summary>
        /// Renders the empty add form; the POST overload below does the insert.
        /// </summary>
        public ActionResult C1_ThemDanhMuc()
        {

            return View();
        }
        /// <summary>
        /// Only mota comes from model binding; every other column is read by hand from Request.Form
        /// once validation passes. ValidateInput(false) turns off ASP.NET request validation for
        /// this action, so posted values containing markup reach the code instead of being rejected
        /// before it runs.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult C1_ThemDanhMuc([Bind(Include = "mota")] c1 c1)
        {
            // ModelState reflects only the bound mota property, so it never checks the hand-read
            // fields below. A bad number in one of them surfaces as an exception thrown by
            // Convert, not as a validation message shown on the form.
            if (ModelState.IsValid)
            {
                c1.ten = Request.Form["ten"];
                // The thutu field must be present in the post, because Length is read on it
                // directly. An empty string maps to 0; any other value must parse as an Int32. For
                // example, "3" gives 3, while "abc" throws FormatException.
                if (Request.Form["thutu"].Length == 0)
                {
                    c1.thutu = 0;
                } else
                {
                    c1.thutu = Convert.ToInt32(Request.Form["thutu"]);
                }
                // Convert.ToBoolean accepts only "True" or "False" in any letter case and returns
                // false for a null string. A checkbox that posts nothing when unchecked is
                // therefore saved as false.
                c1.anhien = Convert.ToBoolean(Request.Form["anhien"]);
                c1.title = Request.Form["title"];
                c1.descriptions = Request.Form["descriptions"];
                c1.keywords = Request.Form["keywords"];
                // Link is stored as ConvertToUnSign of the posted text with ".html" appended. The
                // add and edit actions of every level, and of products, build it the same way, so
                // a change here must be repeated in all of them to keep stored links uniform.
                c1.Link = Utils_t.ConvertToUnSign(Request.Form["Link"]) + ".html";
                c1.danhmuccon = Convert.ToBoolean(Request.Form["danhmuccon"]);


                // Add followed by SaveChanges inserts the row. The redirect after a successful
                // save sends the browser to a GET, so refreshing the page does not post the form
                // again.
                db.c1.Add(c1);
                db.SaveChanges();
                return RedirectToAction("C1");
            }

            // When validation fails, the form view is shown again with the partly bound entity.
            return View(c1);
        }

        /// <summary>
        /// Edit form: a missing id gives 400 and an unknown id gives 404. The name is read by a
        /// second query for ViewBag even though the loaded entity already holds it.
        /// </summary>
        public ActionResult C1_SuaDanhMuc(int? id_c1)
        {
            if (id_c1 == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            c1 c1 = db.c1.Find(id_c1);
            if (c1 == null)
            {
                return HttpNotFound();
            }


            ViewBag.id_c1 = Convert.ToString(id_c1);
            ViewBag.ten_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();




            return View(c1);
        }

        /// <summary>
        /// Binds id_c1 and mota, refills the other columns from the form, then attaches the object
        /// as Modified. A column added to c1 needs a line here, or this action will overwrite it as
        /// described below.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult C1_SuaDanhMuc([Bind(Include = "id_c1,mota")] c1 c1)
        {
            if (ModelState.IsValid)
            {
                c1.ten = Request.Form["ten"];
                if (Request.Form["thutu"].Length == 0)
                {
                    c1.thutu = 0;
                }
                else
                {
                    c1.thutu = Convert.ToInt32(Request.Form["thutu"]);
                }
                c1.anhien = Convert.ToBoolean(Request.Form["anhien"]);
                c1.title = Request.Form["title"];
                c1.descriptions = Request.Form["descriptions"];
                c1.keywords = Request.Form["keywords"];
                c1.Link = Utils_t.ConvertToUnSign(Request.Form["Link"]) + ".html";
                c1.danhmuccon = Convert.ToBoolean(Request.Form["danhmuccon"]);

                // Setting the state attaches the detached object and makes SaveChanges update
                // every scalar column of the row keyed by id_c1. Any property that is neither
                // bound nor assigned above is written with its default value. If no row has that
                // key, zero rows are affected and EF throws a concurrency exception.
                db.Entry(c1).State = EntityState.Modified;
                db.SaveChanges();
                return RedirectToAction("C1");
            }

            return View(c1);
        }


        /// <summary>
        /// Deletes accept only POST and need the anti-forgery token, so a plain link cannot trigger
        /// them. The same null and not-found checks as the edit form run first.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult C1_XoaDanhMuc(int? id_c1)
        {
            if (id_c1 == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            c1 c1 = db.c1.Find(id_c1);
            if (c1 == null)
            {
                return HttpNotFound();
            }

            db.c1.Remove(c1);
            db.SaveChanges();
            return RedirectToAction("C1");
        }

        /// <summary>
        /// Product list for one top-level category, covering products whose id_c1 matches. First()
        /// on the name query throws InvalidOperationException when no category has this id, so an
        /// unknown id gives a server error rather than 404.
        /// </summary>
        public ActionResult C1_QLSP(int id_c1, int? page)
        {
            ViewBag.id_c1 = Convert.ToString(id_c1);
            ViewBag.ten_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();

            // dem_sp is a separate COUNT query over the same filter. It therefore gives the total
            // for the category, not the number of items on the current page.
            ViewBag.dem_sp = db.c4.Where(i => i.id_c1 == id_c1).Select(s => s.id_c4).Count();
            // The whole filtered list is loaded with ToList, and ToPagedList then pages it in
            // memory. With the fixed size of 50 and 120 products, page 3 holds items 101 to 120. A
            // missing page value means page 1.
            List<c4> lstProduct = db.c4.Select(s => s).Where(i => i.id_c1 == id_c1).OrderBy(i => i.thutu).ToList();

            int pageNumber = page ?? 1;

            int pageSize = 50;
            return View(lstProduct.ToPagedList(pageNumber, pageSize));
        }
        /// <summary>
        /// The add form receives the parent category's id and name through ViewBag. The view must
        /// post id_c1 back, because the POST binds it onto the product and also uses it for the
        /// redirect.
        /// </summary>
        public ActionResult C1_QLSP_Them(int id_c1)
        {

            ViewBag.id_c1 = Convert.ToString(id_c1);
            ViewBag.ten_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();

            return View();
        }
        /// <summary>
        /// Binds the parent id, the two long text fields and the rating fields; the rest comes from
        /// Request.Form. Each of the two optional uploads is stored only when a file was sent, is
        /// not empty, and its name passes Utils_t.LaFileAnh. Otherwise the matching image column is
        /// left unset on insert.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult C1_QLSP_Them([Bind(Include = "id_c1,mota,noidung,votes,data_rateit_value")] c4 c4, HttpPostedFileBase image_nho, HttpPostedFileBase image_lon)
        {
            if (ModelState.IsValid)
            {
                if (image_nho != null && image_nho.ContentLength > 0 && Utils_t.LaFileAnh(image_nho.FileName))
                {

                    string ten_tu_khoa = Utils_t.ConvertToUnSign(Request.Form["ten"]);
                    // The file name is the converted product name, a hyphen, the first 8 hex
                    // digits of a new Guid, and the original extension taken from the last dot
                    // onward. For an upload named photo.final.JPG, the kept part is ".JPG", with
                    // its case unchanged. The Guid part makes a clash between uploads that share a
                    // product name unlikely.
                    string ten_file = ten_tu_khoa + "-" + Guid.NewGuid().ToString().Substring(0, 8) + image_nho.FileName.Remove(0, image_nho.FileName.LastIndexOf("."));
                    // Files go into the site's image folder and are written before SaveChanges.
                    // The stored name therefore already refers to a file on disk when the row is
                    // saved.
                    image_nho.SaveAs(Server.MapPath("~/image/") + ten_file);
                    c4.image_nho = ten_file;

                }
                if (image_lon != null && image_lon.ContentLength > 0 && Utils_t.LaFileAnh(image_lon.FileName))
                {

                    string ten_tu_khoa = Utils_t.ConvertToUnSign(Request.Form["ten"]);
                    string ten_file = ten_tu_khoa + "-" + Guid.NewGuid().ToString().Substring(0, 8) + image_lon.FileName.Remove(0, image_lon.FileName.LastIndexOf("."));
                    image_lon.SaveAs(Server.MapPath("~/image/") + ten_file);
                    c4.image_lon = ten_file;

                }
                c4.ten = Request.Form["ten"];
                if (Request.Form["gia"].Length == 0)
                {
                    c4.gia = 0;
                }
                else
                {
                    c4.gia = Convert.ToDouble(Request.Form["gia"]);
                }
                if (Request.Form["thutu"].Length == 0)
                {
                    c4.thutu = 0;
                }
                else
                {
                    c4.thutu = Convert.ToInt32(Request.Form["thutu"]);
                }
                c4.anhien = Convert.ToBoolean(Request.Form["anhien"]);
                c4.title = Request.Form["title"];
                c4.descriptions = Request.Form["descriptions"];
                c4.keywords = Request.Form["keywords"];
                // Unlike the numeric fields above, these two have no empty check. A missing field
                // yields 0 because Convert.ToInt32 returns 0 for a null string, but an empty
                // string makes it throw FormatException.
                c4.hienthmucsanpham = Convert.ToInt32(Request.Form["hienthmucsanpham"]);
                c4.tinhtrang_hetconhang = Convert.ToInt32(Request.Form["tinhtrang_hetconhang"]);
                if (Request.Form["giacu"].Length == 0)
                {
                    c4.giacu = 0;
                }
                else
                {
                    c4.giacu = Convert.ToDouble(Request.Form["giacu"]);
                }
                c4.masp = Request.Form["masp"];
                c4.Link = Utils_t.ConvertToUnSign(Request.Form["Link"]) + ".html";
                // The view count is taken from the form as well, so whatever the form posts
                // becomes the stored count. Empty means 0.
                if (Request.Form["luotxem"].Length == 0)
                {
                    c4.luotxem = 0;
                }
                else
                {
                    c4.luotxem = Convert.ToInt32(Request.Form["luotxem"]);
                }

                db.c4.Add(c4);
                db.SaveChanges();
                // The posted id_c1 is added to the action name. The parent id therefore travels as
                // a URL path segment after C1_QLSP rather than as a query value.
                string id_tt = Request.Form["id_c1"];

                return RedirectToAction("C1_QLSP/" + id_tt);
            }


            return View(c4);
        }

        /// <summary>
        /// Edit form for a product under a top-level category. It finds the product's stored id_c1
        /// and then that category's name, so ViewBag shows the parent recorded on the row, not one
        /// taken from the request.
        /// </summary>
        public ActionResult C1_QLSP_Sua(int? id_c4)
        {
            if (id_c4 == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            c4 c4 = db.c4.Find(id_c4);
            if (c4 == null)
            {
                return HttpNotFound();
            }

            ViewBag.id_c4 = Convert.ToString(id_c4);
            ViewBag.ten_c4 = db.c4.Where(i => i.id_c4 == id_c4).Select(s => s.ten).First().ToString();
            ViewBag.id_c1 = db.c4.Where(i => i.id_c4 == id_c4).Select(s => s.id_c1).Take(1).First().ToString();
            int? id_c1 = db.c4.Where(i => i.id_c4 == id_c4).Select(s => s.id_c1).Take(1).First();
            ViewBag.ten_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();
            return View(c4);
        }

        /// <summary>
        /// Uses the same field rules as the add POST, except for images. When no valid new file
        /// arrives, the old name is taken back from the hidden fields h_image_nho and h_image_lon,
        /// so a product edited without new uploads keeps its current pictures.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult C1_QLSP_Sua([Bind(Include = "id_c4,id_c1,mota,noidung,votes,data_rateit_value")] c4 c4, HttpPostedFileBase image_nho, HttpPostedFileBase image_lon)
        {
            if (ModelState.IsValid)
            {
                if (image_nho != null && image_nho.ContentLength > 0 && Utils_t.LaFileAnh(image_nho.FileName))
                {

                    string ten_tu_khoa = Utils_t.ConvertToUnSign(Request.Form["ten"]);
                    string ten_file = ten_tu_khoa + "-" + Guid.NewGuid().ToString().Substring(0, 8) + image_nho.FileName.Remove(0, image_nho.FileName.LastIndexOf("."));
                    image_nho.SaveAs(Server.MapPath("~/image/") + ten_file);
                    c4.image_nho = ten_file;

                }
                else
                {
                    // The form has to post the current file name in this hidden field. If the
                    // field is absent, the column is saved as null, because the whole entity is
                    // marked Modified below.
                    c4.image_nho = Request.Form["h_image_nho"];
                }
                if (image_lon != null && image_lon.ContentLength > 0 && Utils_t.LaFileAnh(image_lon.FileName))
                {

                    string ten_tu_khoa = Utils_t.ConvertToUnSign(Request.Form["ten"]);
                    string ten_file = ten_tu_khoa + "-" + Guid.NewGuid().ToString().Substring(0, 8) + image_lon.FileName.Remove(0, image_lon.FileName.LastIndexOf("."));
                    image_lon.SaveAs(Server.MapPath("~/image/") + ten_file);
                    c4.image_lon = ten_file;

                }
                else
                {
                    c4.image_lon = Request.Form["h_image_lon"];
                }
                c4.ten = Request.Form["ten"];
                if (Request.Form["gia"].Length == 0)
                {
                    c4.gia = 0;
                }
                else
                {
                    c4.gia = Convert.ToDouble(Request.Form["gia"]);
                }
                if (Request.Form["thutu"].Length == 0)
                {
                    c4.thutu = 0;
                }
                else
                {
                    c4.thutu = Convert.ToInt32(Request.Form["thutu"]);
                }
                c4.anhien = Convert.ToBoolean(Request.Form["anhien"]);
                c4.title = Request.Form["title"];
                c4.descriptions = Request.Form["descriptions"];
                c4.keywords = Request.Form["keywords"];
                c4.hienthmucsanpham = Convert.ToInt32(Request.Form["hienthmucsanpham"]);
                c4.tinhtrang_hetconhang = Convert.ToInt32(Request.Form["tinhtrang_hetconhang"]);
                if (Request.Form["giacu"].Length == 0)
                {
                    c4.giacu = 0;
                }
                else
                {
                    c4.giacu = Convert.ToDouble(Request.Form["giacu"]);
                }
                c4.masp = Request.Form["masp"];
                c4.Link = Utils_t.ConvertToUnSign(Request.Form["Link"]) + ".html";
                if (Request.Form["luotxem"].Length == 0)
                {
                    c4.luotxem = 0;
                }
                else
                {
                    c4.luotxem = Convert.ToInt32(Request.Form["luotxem"]);
                }
                // Marking the entity Modified writes every scalar column from this object. A
                // product column that is neither in the Bind list nor assigned above is saved with
                // whatever value model binding left in it.
                db.Entry(c4).State = EntityState.Modified;
                db.SaveChanges();
                string id_tt = Request.Form["id_c1"];

                return RedirectToAction("C1_QLSP/" + id_tt);
            }

            return View(c4);
        }


        /// <summary>
        /// The parent id_c1 is read before Remove because, once SaveChanges deletes the row, it can
        /// no longer be queried. The value then drives the redirect back to that category's product
        /// list.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult C1_QLSP_Xoa(int? id_c4)
        {
            if (id_c4 == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            c4 c4 = db.c4.Find(id_c4);
            if (c4 == null)
            {
                return HttpNotFound();
            }
            int? id_c1 = db.c4.Where(i => i.id_c4 == id_c4).Select(s => s.id_c1).Take(1).First();

            db.c4.Remove(c4);
            db.SaveChanges();
            return RedirectToAction("C1_QLSP/" + id_c1);
        }
        #endregion

        #region menu cấp 2 
        /// <summary>
        /// Lists the second-level categories of one top-level category, ordered by thutu, with the
        /// parent's id and name in ViewBag. An id_c1 that matches no category makes First() throw.
        /// </summary>
        public ActionResult C2(int id_c1)
        {
            ViewBag.id_c1 = Convert.ToString(id_c1);
            ViewBag.ten_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();
            List<c2> lstCategory = db.c2.Select(s => s).Where(i => i.id_c1 == id_c1).OrderBy(i => i.thutu).ToList();


            return View(lstCategory);
        }
        /// <summary>
        /// The add form receives the parent id and name. The view must post id_c1 back, since the
        /// POST binds it onto the new row and reads it again for the redirect.
        /// </summary>
        public ActionResult C2_ThemDanhMuc(int id_c1)
        {
            ViewBag.id_c1 = Convert.ToString(id_c1);
            ViewBag.ten_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();


            return View();
        }
        /// <summary>
        /// Builds the row the same way as the top-level add. The bound id_c1 attaches the new
        /// category to its parent, and the redirect returns to that parent's second-level list.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult C2_ThemDanhMuc([Bind(Include = "id_c1,mota")] c2 c2)
        {
            if (ModelState.IsValid)
            {
                c2.ten = Request.Form["ten"];
                if (Request.Form["thutu"].Length == 0)
                {
                    c2.thutu = 0;
                }
                else
                {
                    c2.thutu = Convert.ToInt32(Request.Form["thutu"]);
                }
                c2.anhien = Convert.ToBoolean(Request.Form["anhien"]);
                c2.title = Request.Form["title"];
                c2.descriptions = Request.Form["descriptions"];
                c2.keywords = Request.Form["keywords"];
                c2.Link = Utils_t.ConvertToUnSign(Request.Form["Link"]) + ".html";
                c2.danhmuccon = Convert.ToBoolean(Request.Form["danhmuccon"]);


                db.c2.Add(c2);
                db.SaveChanges();
                string id_tt = Request.Form["id_c1"];

                return RedirectToAction("C2/" + id_tt);
            }

            return View(c2);
        }

        /// <summary>
        /// Loads the second-level category and, through its stored id_c1, the parent's id and name.
        /// Each ViewBag value comes from its own query, so rendering this form takes several
        /// database round trips.
        /// </summary>
        public ActionResult C2_SuaDanhMuc(int? id_c2)
        {
            if (id_c2 == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            c2 c2 = db.c2.Find(id_c2);
            if (c2 == null)
            {
                return HttpNotFound();
            }

            ViewBag.id_c2 = Convert.ToString(id_c2);
            ViewBag.ten_c2 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.ten).First().ToString();
            ViewBag.id_c1 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.id_c1).Take(1).First().ToString();
            int? id_c1 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.id_c1).Take(1).First();
            ViewBag.ten_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();


            return View(c2);
        }

        /// <summary>
        /// id_c1 is in the Bind list, so the posted value decides the parent. Posting a different
        /// id_c1 moves the category under another top-level category.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult C2_SuaDanhMuc([Bind(Include = "id_c1,id_c2,mota")] c2 c2)
        {
            if (ModelState.IsValid)
            {
                c2.ten = Request.Form["ten"];
                if (Request.Form["thutu"].Length == 0)
                {
                    c2.thutu = 0;
                }
                else
                {
                    c2.thutu = Convert.ToInt32(Request.Form["thutu"]);
                }
                c2.anhien = Convert.ToBoolean(Request.Form["anhien"]);
                c2.title = Request.Form["title"];
                c2.descriptions = Request.Form["descriptions"];
                c2.keywords = Request.Form["keywords"];
                c2.Link = Utils_t.ConvertToUnSign(Request.Form["Link"]) + ".html";
                c2.danhmuccon = Convert.ToBoolean(Request.Form["danhmuccon"]);
                db.Entry(c2).State = EntityState.Modified;
                db.SaveChanges();
                string id_tt = Request.Form["id_c1"];
                return RedirectToAction("C2/" + id_tt);
            }

            return View(c2);
        }


        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult C2_XoaDanhMuc(int? id_c2)
        {
            if (id_c2 == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            c2 c2 = db.c2.Find(id_c2);
            if (c2 == null)
            {
                return HttpNotFound();
            }
            // The parent id is read before the delete so the redirect can return to that parent's
            // list of second-level categories.
            int? id_c1 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.id_c1).Take(1).First();
            db.c2.Remove(c2);
            db.SaveChanges();
            return RedirectToAction("C2/" + id_c1);
        }
        /// <summary>
        /// Products of a second-level category, with the ids and names of both the category and its
        /// parent for the view. Counting and paging work as in C1_QLSP: a separate total, 50 per
        /// page, page 1 by default.
        /// </summary>
        public ActionResult C2_QLSP(int id_c2 , int?page)
        {
            ViewBag.id_c2 = Convert.ToString(id_c2);
            ViewBag.ten_c2 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.ten).First().ToString();
            int? id_c1 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.id_c1).Take(1).First();
            ViewBag.id_c1 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.id_c1).Take(1).First().ToString();
            ViewBag.ten_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();
            ViewBag.dem_sp = db.c4.Where(i => i.id_c2 == id_c2).Select(s => s.id_c4).Count();

            List<c4> lstProduct = db.c4.Select(s => s).Where(i => i.id_c2 == id_c2).OrderBy(i => i.thutu).ToList();

            int pageNumber = page ?? 1;

            int pageSize = 50;
            return View(lstProduct.ToPagedList(pageNumber, pageSize));
        }
        /// <summary>
        /// The add form receives id_c2 plus the parent's id_c1 and name. The view must post both
        /// ids back so the new product is linked to both levels.
        /// </summary>
        public ActionResult C2_QLSP_Them(int id_c2)
        {

            ViewBag.id_c2 = Convert.ToString(id_c2);
            ViewBag.ten_c2 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.ten).First().ToString();
            int? id_c1 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.id_c1).Take(1).First();
            ViewBag.id_c1 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.id_c1).Take(1).First().ToString();
            ViewBag.ten_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();

            return View();
        }
        /// <summary>
        /// Binds both id_c1 and id_c2, so a product added here is stored with both ancestor ids.
        /// Only the posted id_c2 is used for the redirect.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult C2_QLSP_Them([Bind(Include = "id_c1,id_c2,mota,noidung,votes,data_rateit_value")] c4 c4, HttpPostedFileBase image_nho, HttpPostedFileBase image_lon)
        {
            if (ModelState.IsValid)
            {
                if (image_nho != null && image_nho.ContentLength > 0 && Utils_t.LaFileAnh(image_nho.FileName))
                {

                    string ten_tu_khoa = Utils_t.ConvertToUnSign(Request.Form["ten"]);
                    string ten_file = ten_tu_khoa + "-" + Guid.NewGuid().ToString().Substring(0, 8) + image_nho.FileName.Remove(0, image_nho.FileName.LastIndexOf("."));
                    image_nho.SaveAs(Server.MapPath("~/image/") + ten_file);
                    c4.image_nho = ten_file;

                }
                if (image_lon != null && image_lon.ContentLength > 0 && Utils_t.LaFileAnh(image_lon.FileName))
                {

                    string ten_tu_khoa = Utils_t.ConvertToUnSign(Request.Form["ten"]);
                    string ten_file = ten_tu_khoa + "-" + Guid.NewGuid().ToString().Substring(0, 8) + image_lon.FileName.Remove(0, image_lon.FileName.LastIndexOf("."));
                    image_lon.SaveAs(Server.MapPath("~/image/") + ten_file);
                    c4.image_lon = ten_file;

                }
                c4.ten = Request.Form["ten"];
                if (Request.Form["gia"].Length == 0)
                {
                    c4.gia = 0;
                }
                else
                {
                    c4.gia = Convert.ToDouble(Request.Form["gia"]);
                }
                if (Request.Form["thutu"].Length == 0)
                {
                    c4.thutu = 0;
                }
                else
                {
                    c4.thutu = Convert.ToInt32(Request.Form["thutu"]);
                }
                c4.anhien = Convert.ToBoolean(Request.Form["anhien"]);
                c4.title = Request.Form["title"];
                c4.descriptions = Request.Form["descriptions"];
                c4.keywords = Request.Form["keywords"];
                c4.hienthmucsanpham = Convert.ToInt32(Request.Form["hienthmucsanpham"]);
                c4.tinhtrang_hetconhang = Convert.ToInt32(Request.Form["tinhtrang_hetconhang"]);
                if (Request.Form["giacu"].Length == 0)
                {
                    c4.giacu = 0;
                }
                else
                {
                    c4.giacu = Convert.ToDouble(Request.Form["giacu"]);
                }
                c4.masp = Request.Form["masp"];
                c4.Link = Utils_t.ConvertToUnSign(Request.Form["Link"]) + ".html";
                if (Request.Form["luotxem"].Length == 0)
                {
                    c4.luotxem = 0;
                }
                else
                {
                    c4.luotxem = Convert.ToInt32(Request.Form["luotxem"]);
                }

                db.c4.Add(c4);
                db.SaveChanges();
                string id_tt = Request.Form["id_c2"];

                return RedirectToAction("C2_QLSP/" + id_tt);
            }


            return View(c4);
        }

        /// <summary>
        /// Reads the product's stored id_c2 and id_c1 separately from the c4 row, then each
        /// category's name. The names shown therefore follow the ids recorded on the product.
        /// </summary>
        public ActionResult C2_QLSP_Sua(int? id_c4)
        {
            if (id_c4 == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            c4 c4 = db.c4.Find(id_c4);
            if (c4 == null)
            {
                return HttpNotFound();
            }

            ViewBag.id_c4 = Convert.ToString(id_c4);
            ViewBag.ten_c4 = db.c4.Where(i => i.id_c4 == id_c4).Select(s => s.ten).First().ToString();
            ViewBag.id_c2 = db.c4.Where(i => i.id_c4 == id_c4).Select(s => s.id_c2).Take(1).First().ToString();
            int? id_c2 = db.c4.Where(i => i.id_c4 == id_c4).Select(s => s.id_c2).Take(1).First();
            ViewBag.ten_c2 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.ten).First().ToString();
            ViewBag.id_c1 = db.c4.Where(i => i.id_c4 == id_c4).Select(s => s.id_c1).Take(1).First().ToString();
            int? id_c1 = db.c4.Where(i => i.id_c4 == id_c4).Select(s => s.id_c1).Take(1).First();
            ViewBag.ten_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();

            return View(c4);
        }

        /// <summary>
        /// The Bind list adds id_c2, so the posted value of each bound ancestor id replaces the
        /// stored one. The hidden image fields keep the old pictures when no new file is uploaded,
        /// as in the other product edit actions.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult C2_QLSP_Sua([Bind(Include = "id_c4,id_c1,id_c2,mota,noidung,votes,data_rateit_value")] c4 c4, HttpPostedFileBase image_nho, HttpPostedFileBase image_lon)
        {
            if (ModelState.IsValid)
            {
                if (image_nho != null && image_nho.ContentLength > 0 && Utils_t.LaFileAnh(image_nho.FileName))
                {

                    string ten_tu_khoa = Utils_t.ConvertToUnSign(Request.Form["ten"]);
                    string ten_file = ten_tu_khoa + "-" + Guid.NewGuid().ToString().Substring(0, 8) + image_nho.FileName.Remove(0, image_nho.FileName.LastIndexOf("."));
                    image_nho.SaveAs(Server.MapPath("~/image/") + ten_file);
                    c4.image_nho = ten_file;

                }
                else
                {
                    c4.image_nho = Request.Form["h_image_nho"];
                }
                if (image_lon != null && image_lon.ContentLength > 0 && Utils_t.LaFileAnh(image_lon.FileName))
                {

                    string ten_tu_khoa = Utils_t.ConvertToUnSign(Request.Form["ten"]);
                    string ten_file = ten_tu_khoa + "-" + Guid.NewGuid().ToString().Substring(0, 8) + image_lon.FileName.Remove(0, image_lon.FileName.LastIndexOf("."));
                    image_lon.SaveAs(Server.MapPath("~/image/") + ten_file);
                    c4.image_lon = ten_file;

                }
                else
                {
                    c4.image_lon = Request.Form["h_image_lon"];
                }
                c4.ten = Request.Form["ten"];
                if (Request.Form["gia"].Length == 0)
                {
                    c4.gia = 0;
                }
                else
                {
                    c4.gia = Convert.ToDouble(Request.Form["gia"]);
                }
                if (Request.Form["thutu"].Length == 0)
                {
                    c4.thutu = 0;
                }
                else
                {
                    c4.thutu = Convert.ToInt32(Request.Form["thutu"]);
                }
                c4.anhien = Convert.ToBoolean(Request.Form["anhien"]);
                c4.title = Request.Form["title"];
                c4.descriptions = Request.Form["descriptions"];
                c4.keywords = Request.Form["keywords"];
                c4.hienthmucsanpham = Convert.ToInt32(Request.Form["hienthmucsanpham"]);
                c4.tinhtrang_hetconhang = Convert.ToInt32(Request.Form["tinhtrang_hetconhang"]);
                if (Request.Form["giacu"].Length == 0)
                {
                    c4.giacu = 0;
                }
                else
                {
                    c4.giacu = Convert.ToDouble(Request.Form["giacu"]);
                }
                c4.masp = Request.Form["masp"];
                c4.Link = Utils_t.ConvertToUnSign(Request.Form["Link"]) + ".html";
                if (Request.Form["luotxem"].Length == 0)
                {
                    c4.luotxem = 0;
                }
                else
                {
                    c4.luotxem = Convert.ToInt32(Request.Form["luotxem"]);
                }
                db.Entry(c4).State = EntityState.Modified;
                db.SaveChanges();
                string id_tt = Request.Form["id_c2"];

                return RedirectToAction("C2_QLSP/" + id_tt);
            }

            return View(c4);
        }


        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult C2_QLSP_Xoa(int? id_c4)
        {
            if (id_c4 == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            c4 c4 = db.c4.Find(id_c4);
            if (c4 == null)
            {
                return HttpNotFound();
            }
            // Reads id_c2 before deleting, so a product removed here returns to the second-level
            // product list it was shown in.
            int? id_c2 = db.c4.Where(i => i.id_c4 == id_c4).Select(s => s.id_c2).Take(1).First();

            db.c4.Remove(c4);
            db.SaveChanges();
            return RedirectToAction("C2_QLSP/" + id_c2);
        }
        #endregion

        #region menu cấp 3 
        /// <summary>
        /// Third-level categories of one second-level category, ordered by thutu. It looks up id_c1
        /// through the c2 row so the view can show ids and names for both ancestors.
        /// </summary>
        public ActionResult C3(int  id_c2)
        {
            ViewBag.id_c2 = Convert.ToString(id_c2);
            ViewBag.ten_c2 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.ten).First().ToString();
            int? id_c1 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.id_c1).Take(1).First();
            ViewBag.id_c1 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.id_c1).Take(1).First().ToString();
            ViewBag.ten_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();
            List<c3> lstCategory = db.c3.Select(s => s).Where(i => i.id_c2 == id_c2).OrderBy(i => i.thutu).ToList();


            return View(lstCategory);
        }
        /// <summary>
        /// The add form receives both ancestor ids and names. The view must post id_c1 and id_c2
        /// back, since the POST binds both and redirects using id_c2.
        /// </summary>
        public ActionResult C3_ThemDanhMuc(int id_c2)
        {
            ViewBag.id_c2 = Convert.ToString(id_c2);
            ViewBag.ten_c2 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.ten).First().ToString();
            int? id_c1 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.id_c1).Take(1).First();
            ViewBag.id_c1 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.id_c1).Take(1).First().ToString();
            ViewBag.ten_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();

            return View();
        }
        /// <summary>
        /// Unlike the first two levels, this action does not read danhmuccon. The new row is linked
        /// to both ancestors through the bound id_c1 and id_c2.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult C3_ThemDanhMuc([Bind(Include = "id_c1,id_c2,mota")] c3 c3)
        {
            if (ModelState.IsValid)
            {
                c3.ten = Request.Form["ten"];
                if (Request.Form["thutu"].Length == 0)
                {
                    c3.thutu = 0;
                }
                else
                {
                    c3.thutu = Convert.ToInt32(Request.Form["thutu"]);
                }
                c3.anhien = Convert.ToBoolean(Request.Form["anhien"]);
                c3.title = Request.Form["title"];
                c3.descriptions = Request.Form["descriptions"];
                c3.keywords = Request.Form["keywords"];
                c3.Link = Utils_t.ConvertToUnSign(Request.Form["Link"]) + ".html";



                db.c3.Add(c3);
                db.SaveChanges();
                string id_tt = Request.Form["id_c2"];

                return RedirectToAction("C3/" + id_tt);
            }

            return View(c3);
        }

        /// <summary>
        /// Edit form for a third-level category. Both ancestor ids are read from the c3 row itself,
        /// and each name is then looked up in its own table.
        /// </summary>
        public ActionResult C3_SuaDanhMuc(int? id_c3)
        {
            if (id_c3 == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            c3 c3 = db.c3.Find(id_c3);
            if (c3 == null)
            {
                return HttpNotFound();
            }

            ViewBag.id_c3 = Convert.ToString(id_c3);
            ViewBag.ten_c3 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.ten).First().ToString();
            ViewBag.id_c2 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.id_c2).Take(1).First().ToString();
            int? id_c2 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.id_c2).Take(1).First();
            ViewBag.ten_c2 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.ten).First().ToString();
            ViewBag.id_c1 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.id_c1).Take(1).First().ToString();
            int? id_c1 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.id_c1).Take(1).First();
            ViewBag.ten_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();

            return View(c3);
        }

        /// <summary>
        /// The Bind list holds the key and both ancestor ids, so the post can move the category
        /// under other parents. Every other column is taken from the form before the row is marked
        /// Modified.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult C3_SuaDanhMuc([Bind(Include = "id_c1,id_c2,id_c3,mota")] c3 c3)
        {
            if (ModelState.IsValid)
            {
                c3.ten = Request.Form["ten"];
                if (Request.Form["thutu"].Length == 0)
                {
                    c3.thutu = 0;
                }
                else
                {
                    c3.thutu = Convert.ToInt32(Request.Form["thutu"]);
                }
                c3.anhien = Convert.ToBoolean(Request.Form["anhien"]);
                c3.title = Request.Form["title"];
                c3.descriptions = Request.Form["descriptions"];
                c3.keywords = Request.Form["keywords"];
                c3.Link = Utils_t.ConvertToUnSign(Request.Form["Link"]) + ".html";


                db.Entry(c3).State = EntityState.Modified;
                db.SaveChanges();
                string id_tt = Request.Form["id_c2"];

                return RedirectToAction("C3/" + id_tt);
            }

            return View(c3);
        }


        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult C3_XoaDanhMuc(int? id_c3)
        {
            if (id_c3 == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            c3 c3 = db.c3.Find(id_c3);
            if (c3 == null)
            {
                return HttpNotFound();
            }
            // Reads the parent id_c2 before deleting, so the redirect goes back to the third-level
            // list of that parent.
            int? id_c2 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.id_c2).Take(1).First();
            db.c3.Remove(c3);
            db.SaveChanges();
            return RedirectToAction("C3/" + id_c2);
        }
        /// <summary>
        /// Products of a third-level category, with the ids and names of all three levels in
        /// ViewBag. The total count and the in-memory paging of 50 per page work as at the other
        /// levels.
        /// </summary>
        public ActionResult C3_QLSP(int id_c3, int? page)
        {
            ViewBag.id_c3 = Convert.ToString(id_c3);
            ViewBag.ten_c3 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.ten).First().ToString();
            int? id_c2 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.id_c2).Take(1).First();
            ViewBag.id_c2 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.id_c2).Take(1).First().ToString();
            ViewBag.ten_c2 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.ten).First().ToString();
            int? id_c1 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.id_c1).Take(1).First();
            ViewBag.id_c1 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.id_c1).Take(1).First().ToString();
            ViewBag.ten_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();
            ViewBag.dem_sp = db.c4.Where(i => i.id_c3 == id_c3).Select(s => s.id_c4).Count();

            List<c4> lstProduct = db.c4.Select(s => s).Where(i => i.id_c3 == id_c3).OrderBy(i => i.thutu).ToList();

            int pageNumber = page ?? 1;

            int pageSize = 50;
            return View(lstProduct.ToPagedList(pageNumber, pageSize));
        }
        /// <summary>
        /// The add form receives all three ancestor ids and names. Every id must come back in the
        /// post for the product to be linked at each level.
        /// </summary>
        public ActionResult C3_QLSP_Them(int id_c3)
        {

            ViewBag.id_c3 = Convert.ToString(id_c3);
            ViewBag.ten_c3 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.ten).First().ToString();
            int? id_c2 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.id_c2).Take(1).First();
            ViewBag.id_c2 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.id_c2).Take(1).First().ToString();
            ViewBag.ten_c2 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.ten).First().ToString();
            int? id_c1 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.id_c1).Take(1).First();
            ViewBag.id_c1 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.id_c1).Take(1).First().ToString();
            ViewBag.ten_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();

            return View();
        }
        /// <summary>
        /// Binds id_c1, id_c2 and id_c3, so the product stores all three ancestor ids; the redirect
        /// uses the posted id_c3. Images, prices and the other hand-read fields follow the same
        /// rules as the other add actions.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult C3_QLSP_Them([Bind(Include = "id_c1,id_c2,id_c3,mota,noidung,votes,data_rateit_value")] c4 c4, HttpPostedFileBase image_nho, HttpPostedFileBase image_lon)
        {
            if (ModelState.IsValid)
            {
                if (image_nho != null && image_nho.ContentLength > 0 && Utils_t.LaFileAnh(image_nho.FileName))
                {

                    string ten_tu_khoa = Utils_t.ConvertToUnSign(Request.Form["ten"]);
                    string ten_file = ten_tu_khoa + "-" + Guid.NewGuid().ToString().Substring(0, 8) + image_nho.FileName.Remove(0, image_nho.FileName.LastIndexOf("."));
                    image_nho.SaveAs(Server.MapPath("~/image/") + ten_file);
                    c4.image_nho = ten_file;

                }
                if (image_lon != null && image_lon.ContentLength > 0 && Utils_t.LaFileAnh(image_lon.FileName))
                {

                    string ten_tu_khoa = Utils_t.ConvertToUnSign(Request.Form["ten"]);
                    string ten_file = ten_tu_khoa + "-" + Guid.NewGuid().ToString().Substring(0, 8) + image_lon.FileName.Remove(0, image_lon.FileName.LastIndexOf("."));
                    image_lon.SaveAs(Server.MapPath("~/image/") + ten_file);
                    c4.image_lon = ten_file;

                }
                c4.ten = Request.Form["ten"];
                if (Request.Form["gia"].Length == 0)
                {
                    c4.gia = 0;
                }
                else
                {
                    c4.gia = Convert.ToDouble(Request.Form["gia"]);
                }
                if (Request.Form["thutu"].Length == 0)
                {
                    c4.thutu = 0;
                }
                else
                {
                    c4.thutu = Convert.ToInt32(Request.Form["thutu"]);
                }
                c4.anhien = Convert.ToBoolean(Request.Form["anhien"]);
                c4.title = Request.Form["title"];
                c4.descriptions = Request.Form["descriptions"];
                c4.keywords = Request.Form["keywords"];
                c4.hienthmucsanpham = Convert.ToInt32(Request.Form["hienthmucsanpham"]);
                c4.tinhtrang_hetconhang = Convert.ToInt32(Request.Form["tinhtrang_hetconhang"]);
                if (Request.Form["giacu"].Length == 0)
                {
                    c4.giacu = 0;
                }
                else
                {
                    c4.giacu = Convert.ToDouble(Request.Form["giacu"]);
                }
                c4.masp = Request.Form["masp"];
                c4.Link = Utils_t.ConvertToUnSign(Request.Form["Link"]) + ".html";
                if (Request.Form["luotxem"].Length == 0)
                {
                    c4.luotxem = 0;
                }
                else
                {
                    c4.luotxem = Convert.ToInt32(Request.Form["luotxem"]);
                }

                db.c4.Add(c4);
                db.SaveChanges();
                string id_tt = Request.Form["id_c3"];

                return RedirectToAction("C3_QLSP/" + id_tt);
            }


            return View(c4);
        }

        /// <summary>
        /// Unlike the other product edit forms, this one finds each ancestor id on the product row
        /// and then reads the id again from the category table itself. An id stored on the product
        /// with no matching category row therefore makes First() throw.
        /// </summary>
        public ActionResult C3_QLSP_Sua(int? id_c4)
        {
            if (id_c4 == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            c4 c4 = db.c4.Find(id_c4);
            if (c4 == null)
            {
                return HttpNotFound();
            }

            ViewBag.id_c4 = Convert.ToString(id_c4);
            ViewBag.ten_c4 = db.c4.Where(i => i.id_c4 == id_c4).Select(s => s.ten).First().ToString();
            int? id_c3 = db.c4.Where(i => i.id_c4 == id_c4).Select(s => s.id_c3).Take(1).First();
            ViewBag.ten_c3 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.ten).First().ToString();
            ViewBag.id_c3 = db.c3.Where(i => i.id_c3 == id_c3).Select(s => s.id_c3).First().ToString();
            int? id_c2 = db.c4.Where(i => i.id_c4 == id_c4).Select(s => s.id_c2).Take(1).First();
            ViewBag.id_c2 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.id_c2).First().ToString();
            ViewBag.ten_c2 = db.c2.Where(i => i.id_c2 == id_c2).Select(s => s.ten).First().ToString();
            int? id_c1 = db.c4.Where(i => i.id_c4 == id_c4).Select(s => s.id_c1).Take(1).First();
            ViewBag.id_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.id_c1).First().ToString();
            ViewBag.ten_c1 = db.c1.Where(i => i.id_c1 == id_c1).Select(s => s.ten).First().ToString();

            return View(c4);
        }

        /// <summary>
        /// Binds the product key and all three ancestor ids. The hidden fields restore the image
        /// names when no valid file is uploaded, and the whole entity is then written as Modified.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult C3_QLSP_Sua([Bind(Include = "id_c4,id_c1,id_c2,id_c3,mota,noidung,votes,data_rateit_value")] c4 c4, HttpPostedFileBase image_nho, HttpPostedFileBase image_lon)
        {
            if (ModelState.IsValid)
            {
                if (image_nho != null && image_nho.ContentLength > 0 && Utils_t.LaFileAnh(image_nho.FileName))
                {

                    string ten_tu_khoa = Utils_t.ConvertToUnSign(Request.Form["ten"]);
                    string ten_file = ten_tu_khoa + "-" + Guid.NewGuid().ToString().Substring(0, 8) + image_nho.FileName.Remove(0, image_nho.FileName.LastIndexOf("."));
                    image_nho.SaveAs(Server.MapPath("~/image/") + ten_file);
                    c4.image_nho = ten_file;

                }
                else
                {
                    c4.image_nho = Request.Form["h_image_nho"];
                }
                if (image_lon != null && image_lon.ContentLength > 0 && Utils_t.LaFileAnh(image_lon.FileName))
                {

                    string ten_tu_khoa = Utils_t.ConvertToUnSign(Request.Form["ten"]);
                    string ten_file = ten_tu_khoa + "-" + Guid.NewGuid().ToString().Substring(0, 8) + image_lon.FileName.Remove(0, image_lon.FileName.LastIndexOf("."));
                    image_lon.SaveAs(Server.MapPath("~/image/") + ten_file);
                    c4.image_lon = ten_file;

                }
                else
                {
                    c4.image_lon = Request.Form["h_image_lon"];
                }
                c4.ten = Request.Form["ten"];
                if (Request.Form["gia"].Length == 0)
                {
                    c4.gia = 0;
                }
                else
                {
                    c4.gia = Convert.ToDouble(Request.Form["gia"]);
                }
                if (Request.Form["thutu"].Length == 0)
                {
                    c4.thutu = 0;
                }
                else
                {
                    c4.thutu = Convert.ToInt32(Request.Form["thutu"]);
                }
                c4.anhien = Convert.ToBoolean(Request.Form["anhien"]);
                c4.title = Request.Form["title"];
                c4.descriptions = Request.Form["descriptions"];
                c4.keywords = Request.Form["keywords"];
                c4.hienthmucsanpham = Convert.ToInt32(Request.Form["hienthmucsanpham"]);
                c4.tinhtrang_hetconhang = Convert.ToInt32(Request.Form["tinhtrang_hetconhang"]);
                if (Request.Form["giacu"].Length == 0)
                {
                    c4.giacu = 0;
                }
                else
                {
                    c4.giacu = Convert.ToDouble(Request.Form["giacu"]);
                }
                c4.masp = Request.Form["masp"];
                c4.Link = Utils_t.ConvertToUnSign(Request.Form["Link"]) + ".html";
                if (Request.Form["luotxem"].Length == 0)
                {
                    c4.luotxem = 0;
                }
                else
                {
                    c4.luotxem = Convert.ToInt32(Request.Form["luotxem"]);
                }
                db.Entry(c4).State = EntityState.Modified;
                db.SaveChanges();
                string id_tt = Request.Form["id_c3"];

                return RedirectToAction("C3_QLSP/" + id_tt);
            }

            return View(c4);
        }


        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult C3_QLSP_Xoa(int? id_c4)
        {
            if (id_c4 == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            c4 c4 = db.c4.Find(id_c4);
            if (c4 == null)
            {
                return HttpNotFound();
            }
            // Reads id_c3 before deleting, so the redirect returns to the third-level product list
            // the product was listed in.
            int? id_c3 = db.c4.Where(i => i.id_c4 == id_c4).Select(s => s.id_c3).Take(1).First();

            db.c4.Remove(c4);
            db.SaveChanges();
            return RedirectToAction("C3_QLSP/" + id_c3);
        }
        #endregion

        /// <summary>
        /// Disposes the shared context when MVC disposes the controller after the request, and only
        /// on the disposing path. base.Dispose runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
