namespace Quest.Toad.ModelerDrawing.DrawingControls
{
}
