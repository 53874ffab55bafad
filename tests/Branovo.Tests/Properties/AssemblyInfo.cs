// 测试共用两个数据库替身与一个网站，按顺序运行
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
