// The panels that UIManager keeps: the hint panel and the detailed introduction.
public enum UINaemEnum
{
    tishi,
    xiangXiJieShao
}
