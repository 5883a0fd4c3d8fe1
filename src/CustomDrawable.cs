/*
 * Draws a receipt layout onto a graphics canvas. It first fills the dirty area with white, then
 * draws right-aligned text lines. One running counter sets each line's vertical position, and the
 * cells of a table row share one counter value.
 */
namespace RalteBex;

public class CustomDrawable : IDrawable
{
    public void Draw(ICanvas canvas, RectF dirtyRect)
    {

        canvas.FillColor = Colors.White;
        canvas.FillRectangle(dirtyRect);

        canvas.StrokeColor = Colors.Black;
        canvas.StrokeSize = 4;


        int a = 10;
        canvas.DrawString("مطعم المثال", 150, a += 20, HorizontalAlignment.Right);
        canvas.DrawString("Sample Restaurant", 150, a+=20, HorizontalAlignment.Right);
       
        canvas.DrawString("فاتورة مبيعات", 150, a+=20, HorizontalAlignment.Right);
        canvas.DrawString("رقم الفاتورة : " + 1.ToString(), 200, a += 20, HorizontalAlignment.Right);
        canvas.DrawString("التاريخ : " + "2025-1-1", 200, a += 20, HorizontalAlignment.Right);
        canvas.DrawString("طريقة الدفع : " + "نقدي", 200, a += 20, HorizontalAlignment.Right);
        canvas.DrawString("الموظف : " + "خالد", 200, a += 20, HorizontalAlignment.Right);

        // The header row moves a once, to 170, and the next three calls reuse that value to place
        // four columns at x = 200, 120, 80 and 40.
        canvas.DrawString("الصنف", 200, a += 20, HorizontalAlignment.Right);
        canvas.DrawString("الكمية", 120, a, HorizontalAlignment.Right);
        canvas.DrawString("السعر", 80, a, HorizontalAlignment.Right);
        canvas.DrawString("المجموع", 40, a, HorizontalAlignment.Right);

        for (int i = 0; i < 3; i++)
        {
            a += 20;
            canvas.DrawString("شاورما لفة دجاج", 200, a, HorizontalAlignment.Right);
        
        
            canvas.DrawString("1", 100, a, HorizontalAlignment.Right);
            canvas.DrawString("17.00", 80, a, HorizontalAlignment.Right);
            canvas.DrawString("17.00", 40, a, HorizontalAlignment.Right);
        }

        canvas.DrawString("الاجمالي : " + 1000.0.ToString(), 200, a+=20, HorizontalAlignment.Right);

        canvas.DrawString("0590000000", 150, a+=20, HorizontalAlignment.Right);
        canvas.DrawString("restaurant.example", 150, a+=20, HorizontalAlignment.Right);
    
    }


}
