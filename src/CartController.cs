/*
 * Turns a posted checkout form into a saved order. A header row gets the next order number and the
 * customer's details, then one line row is added per numbered cart item, priced from the product
 * table, while the header's total grows. The whole order is committed, then the browser is sent to
 * a success page. A form with no items just redirects back. The controller keeps one database
 * context for its lifetime and disposes it with itself.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using TalleRex.Models;

namespace TalleRex.Controllers
{
    public class CartController : Controller
    {
         
        /// <summary>
        /// Shared by all actions of this controller instance and released in Dispose.
        /// </summary>
        private SHEntities db = new SHEntities();
        public ActionResult GioHang()
        {
            return View();
        }
        public ActionResult Success()
        {
            return View();
        }
        public ActionResult XuLyGioHang_1f9ba3b35db247cdbaddd10ddf0286ca()
        {
          
                // A missing itemCount field converts to 0 and takes the redirect branch, while
                // non-numeric text throws.
                int itemCount = Convert.ToInt32(Request.Form["itemCount"]); 
                if (itemCount > 0)
                {
                    // Echoes the cartid posted by the form, not the number assigned below.
                    ViewBag.cartid = Convert.ToInt32(Request.Form["cartid"]).ToString();
                    ViewBag.tenkhachhang = Convert.ToString(Request.Form["ten_khach_hang"]).ToString();
                    // The order is saved whole or not at all: committed after its last line, and rolled back
                    // when the request ends before that. Its id and amounts come from the database.
                    using var giaoDich = db.Database.BeginTransaction();
                    // Next order number is the highest existing one plus one, so an empty table
                    // starts at 1 and a maximum of 41 gives 42.
                    int cartid = (db.khachhang.Max(k => k.id_donhang) ?? 0) + 1;
                    string ten_khach_hang =Request.Form["ten_khach_hang"];
                    string dien_thoai = Request.Form["dien_thoai"];
                    string dia_chi = Request.Form["dia_chi"];
                    string email = Request.Form["email"];
                    string yeu_cau = Request.Form["yeu_cau"];
                    double subtotal = 0;
                    string hinh_thuc_thanh_toan = Request.Form["hinh_thuc_thanh_toan"];
                    string hinh_thuc_van_chuyen = Request.Form["hinh_thuc_van_chuyen"];
                    DateTime bayGio = DateTime.Now;
                    // Parts are not zero-padded, so 9 hours, 5 minutes, 7 seconds reads "9:5:7".
                    string ngaygiodathang = Convert.ToString(bayGio.Hour)+":"+ Convert.ToString(bayGio.Minute) +":"+ Convert.ToString(bayGio.Second) +" Ngày "+ Convert.ToString(bayGio.Day) +"/"+ Convert.ToString(bayGio.Month) +"/"+ Convert.ToString(bayGio.Year);
                
                    khachhang themKhachHang = new khachhang
                    {
                  
                        id_donhang = cartid,
                        ten_khach_hang = ten_khach_hang,
                        dien_thoai = dien_thoai,
                        dia_chi= dia_chi,
                        email =email,
                        yeu_cau =yeu_cau,
                        tonggiatridonhang=subtotal,
                        hinhthucthanhtoan = hinh_thuc_thanh_toan,
                        hinhthucvanchuyen = hinh_thuc_van_chuyen,
                        thoi_gian_dat_hang_giao_hang = ngaygiodathang,
                        tinh_trang_don_hang = "Tình trạng : chưa thanh toán"
                    };
                    db.khachhang.Add(themKhachHang);
                    // Saves the header first with a total of 0, and the item loop adds to it.
                    db.SaveChanges();
                    // Item fields are numbered from 1 through itemCount, for example item_id_1 and
                    // item_quantity_1.
                    for (int i=1;i<=itemCount;i++)
                    {
                        // The unit price comes from the product row, while name, image, size and
                        // quantity come from the form.
                        c4 sanpham = db.c4.Find(Convert.ToInt32(Request.Form["item_id_"+i]));
                        // Line total is unit price times quantity, for example 150000 × 2 =
                        // 300000.
                        donhang themDonHang = new donhang
                        {
                           
                            id_donhang = cartid,
                            ten = Request.Form["item_name_"+i],
                            images = Request.Form["item_image_"+i],
                            soluong =Convert.ToInt32(Request.Form["item_quantity_"+i]),
                            size = Request.Form["item_size_"+i],
                            gia = Convert.ToInt32(sanpham.gia),
                            tonggia = Convert.ToInt32(sanpham.gia) * Convert.ToInt32(Request.Form["item_quantity_"+i])

                        };
                        // The header is still tracked, so the next SaveChanges stores the running
                        // total.
                        themKhachHang.tonggiatridonhang += themDonHang.tonggia;
                        db.donhang.Add(themDonHang);
                        db.SaveChanges();

                    }
                    giaoDich.Commit();
                    Response.Redirect("/success.html");
                }
                else
                {
                    Response.Redirect("./");
                }
                 
            return View();

         

        }

        /// <summary>
        /// Disposes the context only when called from Dispose().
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
