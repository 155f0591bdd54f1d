# issue 8: image file formats (is_ImageFile) and the AVI recorder link Debian's codec libraries
API_LIBS += -ljpeg -lpng -ltiff
TOOLS_LIBS += -ljpeg
STREAM_LIBS += -lpthread
