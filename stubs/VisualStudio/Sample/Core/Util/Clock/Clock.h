// Clock: a wall clock
class Clock { };
