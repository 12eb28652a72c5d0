using Xunit;

public unsafe class RuntimeTests
{
    [Fact]
    public void AddCheckedThrowsOnOverflow()
    {
        Assert.Equal(7u, Module1.AddChecked(3, 4));
        Assert.ThrowsAny<System.Exception>(() => Module1.AddChecked(uint.MaxValue, 1));
    }
}
