/// <summary>
/// Mutable integer grid coordinate: Move sets both values, Add and Translate offset them, and
/// ToString gives text such as (3,4).
/// </summary>
public struct Point {
    public int x;
    public int y;

    public Point(int xor, int yor) {
        x = xor;
        y = yor;
    }
    /// <summary>
    /// Replaces the position, unlike Translate, which adds to it.
    /// </summary>
    public void Move(int xor, int yor) {
        x = xor;
        y = yor;
    }
    public void Add(Point p) {
        x += p.x;
        y += p.y;
    }
    public void Translate(int xor, int yor) {
        x += xor;
        y += yor;
    }
    public override string ToString() {
        return "(" + x + "," + y + ")";
    }
    public override bool Equals(object o) {
        return base.Equals(o);
    }
    public override int GetHashCode() {
        return base.GetHashCode();
    }
    public static bool operator ==(Point p1, Point p2) {
        if (p1 == null || p2 == null)
           return false;
        else if (p1.GetType() != p2.GetType())
            return false;
        else {
            return (p1.x == p2.x) && (p1.y == p2.y);
        }
    }
    public static bool operator !=(Point p1, Point p2) {
        return !(p1 == p2);
    }
}
